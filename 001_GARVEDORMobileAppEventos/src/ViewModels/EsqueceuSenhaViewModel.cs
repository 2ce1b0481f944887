/*
 * Sends a password-reset request for the e-mail typed into IsUsuario, along with the device IP,
 * and shows whatever text the service returns. Once the message is dismissed, it pops the top page
 * of the popup stack, so it expects to run inside a popup.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using Rg.Plugins.Popup.Services;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    [Preserve(AllMembers = true)]
    public class EsqueceuSenhaViewModel : BaseViewModel
    {
        private readonly ILoginService LoginService;

        private Usuario isUsuario;
        public Usuario IsUsuario
        {
            get { return isUsuario; }
            set
            {
                isUsuario = value;
                OnPropertyChanged("IsUsuario");
            }
        }

        public EsqueceuSenhaViewModel()
        {
            LoginService = DependencyService.Get<ILoginService>();

            IsUsuario = new Usuario();
        }

        public async void PostEsqueceuSenhaAsync()
        {
            // The e-mail check comes before the busy check. An empty field therefore gets its
            // message even while a request is running.
            if (IsUsuario.dsEmail == "" || IsUsuario.dsEmail == null)
            {
                await DialogServices.MostrarMensagem("", "Preencha o Campo Email!");
                return;
            }

            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            // The device IP is attached to the user before posting.
            IsUsuario.enderecoIp = ConexaoServices.GetIpDevice();

            string resposta = await LoginService.PostEsqueceuSenhaAsync(IsUsuario);
            
            await DialogServices.MostrarMensagem("", resposta);

            await PopupNavigation.Instance.PopAsync(true);

            IsBusy = false;
        }

        public ICommand CmdEsqueceuSenha => new Command(PostEsqueceuSenhaAsync);

    }

}
