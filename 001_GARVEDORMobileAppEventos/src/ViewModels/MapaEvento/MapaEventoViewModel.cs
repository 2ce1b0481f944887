/*
 * Loads the map image of the selected event and exposes it for binding. The constructor resolves
 * IMapaEventoService through DependencyService and starts CarregaMapaEvento without awaiting it.
 * IsMapa stays null until the download ends, and its setter then notifies the view. Unlike the
 * other view models here, it implements INotifyPropertyChanged itself rather than inheriting
 * BaseViewModel.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels.MapaEvento
{
    [Preserve(AllMembers = true)]
    public class MapaEventoViewModel : INotifyPropertyChanged
    {
        #region Instâncias e Variáveis
        readonly IMapaEventoService MapaEventoService;
        ImageSource isMapa;
        #endregion

        #region Configurações Início
        public MapaEventoViewModel()
        {
            MapaEventoService = DependencyService.Get<IMapaEventoService>();

            CarregaMapaEvento();
        }
        #endregion

        #region Interface INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Propriedades XAML
        public ImageSource IsMapa
        {
            get { return isMapa; }
            set { isMapa = value; OnPropertyChanged("IsMapa"); }
        }
        #endregion

        #region Métodos de Informações
        public async void CarregaMapaEvento()
        {
            try
            {
                var ResponseBin = await MapaEventoService.GetMapaEventoAsync(UsuarioServices.UsuarioApp.idEventoSelecionado);
                byte[] ResponseMapa = ResponseBin;
                // The factory builds a fresh MemoryStream over the same byte array each time the
                // image source asks for a stream, so the picture can be decoded more than once.
                IsMapa = ImageSource.FromStream(() => new MemoryStream(ResponseMapa));
            }
            catch(Exception ex)
            {
                // Any failure in the call or the conversion shows the connection error dialog and
                // leaves IsMapa unchanged.
                await DialogServices.MostrarErroConexao();
            }

        }
        #endregion

    }
}
