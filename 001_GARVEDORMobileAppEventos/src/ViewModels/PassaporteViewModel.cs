/*
 * Supplies the passport screen with the event's start and end dates and the user's passport. The
 * constructor resolves IPassaporteService and copies dtInicioEvento and dtFimEvento from
 * UsuarioServices.UsuarioApp once, so the properties keep those values if the app-wide record
 * changes later. GetPassaporteUsuarioAsync asks the service for the selected event's passport and
 * returns it to the caller without assigning IsUsuario.
 */
using System;
using System.Threading.Tasks;
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    [Preserve(AllMembers = true)]
    public class PassaporteViewModel : BaseViewModel
    {
        #region Instâncias Interfaces
        readonly IPassaporteService PassaporteService;
        #endregion

        #region variáveis
        PassaporteUsuario isUsuario;
        private DateTime _dtFimEvento;
        private DateTime _dtInicioEvento;
        #endregion

        #region Propriedades XAML
        public PassaporteUsuario IsUsuario
        {
            get
            {
                return isUsuario;
            }
            set
            {
                isUsuario = value;
                OnPropertyChanged("IsUsuario");
            }
        }
        public DateTime dtFimEvento
        {
            get
            {
                return _dtFimEvento;
            }
            set
            {
                _dtFimEvento = value;
                OnPropertyChanged("dtFimEvento");
            }
        }
        public DateTime dtInicioEvento
        {
            get
            {
                return _dtInicioEvento;
            }
            set
            {
                _dtInicioEvento = value;
                OnPropertyChanged("dtInicioEvento");
            }
        }
        #endregion

        #region método construtor
        public PassaporteViewModel()
        {
            PassaporteService = DependencyService.Get<IPassaporteService>();
            IsTitle = "Passaporte";
            dtInicioEvento = UsuarioServices.UsuarioApp.dtInicioEvento;
            dtFimEvento = UsuarioServices.UsuarioApp.dtFimEvento;
        }
        #endregion

        #region métodos Asyncronos
        public async Task<PassaporteUsuario> GetPassaporteUsuarioAsync()
        {
            try
            {
                // The event id is read from UsuarioServices.UsuarioApp at call time, so the
                // passport follows whichever event is selected at that moment.
                return await PassaporteService.GetPassaporteUsuarioAsync(UsuarioServices.UsuarioApp.idEventoSelecionado);
            }
            catch(Exception ex)
            {
                // Any exception yields null and no dialog is shown, so a null result also covers
                // every failure.
                return null;
            }
            
        }
        #endregion

    }
}
