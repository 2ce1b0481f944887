/*
 * Fetches the speakers of the event selected in UsuarioServices.UsuarioApp through
 * IPalestrantesService. GetPalestrantesAsync returns the list to its caller and does not store it
 * in Palestrantes. It never returns null: a busy refresh, a null service result and any exception
 * each yield an empty list, and no dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    public class PalestrantesViewModel : BaseViewModel
    {
        #region Instâncias Interfaces
        readonly IPalestrantesService PalestrantesService;
        #endregion

        #region variáveis
        private ObservableCollection<Palestrante> _palestrantes;
        #endregion

        #region Propriedades XAML
        public ObservableCollection<Palestrante> Palestrantes
        {
            get
            {
                return _palestrantes;
            }
            set
            {
                _palestrantes = value;
                OnPropertyChanged("Palestrantes");
            }
        }


        #endregion

        #region método construtor
        public PalestrantesViewModel()
        {
            PalestrantesService = DependencyService.Get<IPalestrantesService>();
            IsTitle = "Palestrantes";
        }
        #endregion

        #region métodos Asyncronos
        /// <summary>
        /// Inicializou true marks the first load: it sets IsBusy, and the finally block leaves it
        /// set. Inicializou false is a refresh: it returns at once while IsBusy is true, and
        /// otherwise it runs and clears IsBusy at the end.
        /// </summary>
        public async Task<List<Palestrante>> GetPalestrantesAsync(bool Inicializou)
        {
            if (!Inicializou)
            {
                if (IsBusy)
                    return new List<Palestrante>();
            }
            else
            {
                IsBusy = true;
            }

            try
            {
                return await PalestrantesService.GetPalestrantesAsync(UsuarioServices.UsuarioApp.idEventoSelecionado) ?? new List<Palestrante>();

            }
            catch(Exception ex)
            {
                return new List<Palestrante>();
            }
            finally
            {
                if (!Inicializou)
                {
                    IsBusy = false;
                }
            }

        }
        #endregion

    }
}
