/*
 * Handles a sign-up form shown as a modal over a login page. PostCadastroAsync checks the form and
 * posts the user. When the server answers with the exact success text, it logs in with the same
 * e-mail and password, stores the tokens, asks whether the user is a consultant and replaces the
 * main page with the events screen. IsBusy keeps a second tap from starting another sign-up, and
 * the shown exit paths clear it. The loading popup is pushed before the network call and closed
 * after either answer to the sign-up post.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.Views;
using Rg.Plugins.Popup.Services;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    [Preserve(AllMembers = true)]
    public class CadastroViewModel : BaseViewModel
    {
        private readonly ILoginService LoginService;

        private ContentPage _isViewLoginLogin;
        public ContentPage IsViewLoginLogin
        {
            get
            {
                return _isViewLoginLogin;
            }
            set
            {
                _isViewLoginLogin = value;
                OnPropertyChanged("IsViewLoginLogin");
            }
        }

        private Usuario _isUsuario;
        public Usuario IsUsuario
        {
            get { return _isUsuario; }
            set
            {
                _isUsuario = value;
                OnPropertyChanged("IsUsuario");
            }
        }

        FrmCarregando isCarregando;
        public FrmCarregando IsCarregando
        {
            get { return isCarregando; }
            set
            {
                isCarregando = value;
                OnPropertyChanged("IsCarregando");
            }
        }

        public CadastroViewModel(ContentPage ViewLogin) 
        {
            LoginService = DependencyService.Get<ILoginService>();

            IsViewLoginLogin = ViewLogin;
            IsUsuario = new Usuario();

            IsCarregando = new FrmCarregando();

            // The notice about using the same e-mail as the event registration appears as soon as
            // the view model is built. Because the method is async void, the constructor does not
            // wait for it.
            AbrirInformacoesImportantes();
        }

        public async void AbrirInformacoesImportantes() 
        {
            await DialogServices.MostrarMensagem("INFORMAÇÃO IMPORTANTE", "Para ser apresentado em seu aplicativo os eventos que você participou você deve utilizar o mesmo e-mail que foi efetuado em sua inscrição.");
        }

        #region Comandos

        /// <summary>
        /// Closing is ignored while a sign-up is in progress.
        /// </summary>
        private async void ActionSair() 
        {
            if (!IsBusy)
            {
                await IsViewLoginLogin.Navigation.PopModalAsync();
            }
        }

        public async void PostCadastroAsync() 
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            // Checks run in order: password match, then e-mail, then name. The first failure shows
            // its message and frees IsBusy. Two null passwords count as matching here.
            if (IsUsuario.dsSenha != IsUsuario.dsSenhaConfirma)
            {
                await DialogServices.MostrarMensagem("", "Senhas Não Conferem !");
                IsBusy = false;
                return;
            }

            if (IsUsuario.dsEmail == null || IsUsuario.dsEmail == "")
            {
                await DialogServices.MostrarMensagem("", "Email não informado.");
                IsBusy = false;
                return;
            }

            if (IsUsuario.nmUsuario == null || IsUsuario.nmUsuario == "")
            {
                await DialogServices.MostrarMensagem("", "Nome do Usuário não informado.");
                IsBusy = false;
                return;
            }

            //aguarde...
            await PopupNavigation.Instance.PushAsync(IsCarregando);

            // The device IP is attached to the user before posting.
            IsUsuario.enderecoIp = ConexaoServices.GetIpDevice();

            string ResponseHttp = await LoginService.PostCadastroAsync(IsUsuario);

            // Success is detected only by this exact response text. Any other text is shown to the
            // user as the message and the popup is closed.
            if (ResponseHttp == "Cadastrado com Sucesso")
            {
                IsCarregando.OnClose();
                await DialogServices.MostrarMensagem("AVISO", ResponseHttp);

                var ResponseLogin = await LoginService.PostLoginAsync(IsUsuario.dsEmail, IsUsuario.dsSenha);
                if (!string.IsNullOrEmpty(ResponseLogin.access_token))
                {
                    // The e-mail is stored in lower case. expires_in is read as a count of seconds
                    // and turned into an absolute expiry; for example, 3600 gives now plus one
                    // hour.
                    UsuarioServices.SalvarUsuario(new Usuario
                    {
                        dsEmail = IsUsuario.dsEmail.ToLower(),
                        refresh_token = ResponseLogin.refresh_token,
                        access_token = ResponseLogin.access_token,
                        token_type = ResponseLogin.token_type,
                        expires_in = System.DateTime.Now.AddSeconds(System.Convert.ToInt32(ResponseLogin.expires_in)),
                        idEventoSelecionado = 0,
                        flLogado = true,
                        flLembrarMe = true
                    });

                    // As on login, asked after the token is saved, so this request can use it.
                    var _UsuarioBearerToken = await LoginService.GetVerificaConsultor();

                    // The consultant flag is copied onto UsuarioServices.UsuarioApp, which is then
                    // saved a second time.
                    UsuarioServices.UsuarioApp.flConsultor = _UsuarioBearerToken.flConsultor;
                    UsuarioServices.SalvarUsuario(UsuarioServices.UsuarioApp);

                    IsBusy = false;

                    Application.Current.MainPage = new EventosView(new TabbedPage());
                }
                else
                {
                    // If the automatic login returns no access token, the sign-up modal is popped,
                    // returning to the login page underneath.
                    IsBusy = false;
                    ActionSair();
                    return;
                }
            }
            else
            {
                await DialogServices.MostrarMensagem("", ResponseHttp);
                IsCarregando.OnClose();
                IsBusy = false;
                return;
            }
        }

        /// <summary>
        /// Each access to these properties creates a new Command.
        /// </summary>
        public ICommand CmdSair => new Command(ActionSair);

        public ICommand CmdCadastrar => new Command(PostCadastroAsync);
        #endregion

    }
}
