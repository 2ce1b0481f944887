/*
 * Handles the login screen: it checks the typed credentials, posts them to the login service,
 * stores the returned tokens as the app user and replaces the main page with the events screen. It
 * also opens the sign-up page and the forgotten-password popup, passing itself to both. IsBusy
 * keeps these actions from overlapping, and IsRunning marks a login request in progress. Usuario
 * holds the login and password that PostLoginAsync reads, and the constructor's pages are kept for
 * navigation.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Models.Responses;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.Views;
using Rg.Plugins.Popup.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    /// <summary>
    /// ViewModel do Login
    /// </summary>
	[Xamarin.Forms.Internals.Preserve(AllMembers = true)]
	public class LoginViewModel : BaseViewModel
    {
        #region Atributos

        /// <summary>
        /// Resolved once in the constructor.
        /// </summary>
        private readonly ILoginService LoginService;

        private bool _isRunning;
        private Usuario _usuario;
        private ContentPage isPage;
        private TabbedPage isTabbedLogin;

        #endregion

        #region Construtores

        public LoginViewModel(TabbedPage PageTabbedLogin, ContentPage Page)
        {
            LoginService = DependencyService.Get<ILoginService>();
            IsTabbedLogin = PageTabbedLogin;
            IsPage = Page;
            Usuario = new Usuario();
        }

        #endregion

        #region Propriedades

        public bool IsRunning
        {
            get => _isRunning;
            set
            {
                _isRunning = value;
                OnPropertyChanged("IsRunning");
            }
        }

        public Usuario Usuario
        {
            get => _usuario;
            set
            {
                _usuario = value;
                OnPropertyChanged("Usuario");
            }
        }

        public ContentPage IsPage
        {
            get => isPage;
            set
            {
                isPage = value;
                OnPropertyChanged("IsPage");
            }
        }

        public TabbedPage IsTabbedLogin
        {
            get => isTabbedLogin;
            set
            {
                isTabbedLogin = value;
                OnPropertyChanged("IsTabbedLogin");
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Realiza Login Online
        /// <para>Salva direto no Device</para>
        /// </summary>
        public async void PostLoginAsync()
        {
            // Both fields are checked before the busy flag, so an empty field shows its message
            // even while a login is running.
            if (string.IsNullOrEmpty(Usuario.dsLogin) == true)
            {
                await DialogServices.MostrarMensagem("", "Prencha o campo Usuário!");
                return;
            }

            if (string.IsNullOrEmpty(Usuario.dsSenha) == true)
            {
                await DialogServices.MostrarMensagem("", "Prencha o campo Senha!");
                return;
            }

            if (IsBusy == true)
            {
                return;
            }

            IsBusy = true;
            IsRunning = true;

            try
            {
                // An empty access_token means the server refused the login; its error and
                // error_description are shown instead.
                LoginResponse result = await LoginService.PostLoginAsync(Usuario.dsLogin, Usuario.dsSenha);

                if (string.IsNullOrEmpty(result.access_token) == false)
                {
                    // expires_in becomes an absolute time: a value of 3600 stores now plus one
                    // hour. The login is stored lowercased as the e-mail, and no event is selected
                    // yet (0).
                    UsuarioServices.SalvarUsuario(new Usuario
                    {
                        dsEmail = Usuario.dsLogin.ToLower(),
                        refresh_token = result.refresh_token,
                        access_token = result.access_token,
                        token_type = result.token_type,
                        expires_in = DateTime.Now.AddSeconds(Convert.ToInt32(result.expires_in)),
                        idEventoSelecionado = 0,
                        flLogado = true,
                        flLembrarMe = true
                    });

                    // Runs after the user is first saved; its consultant flag is copied into
                    // UsuarioServices.UsuarioApp, which is then saved again.
                    UsuarioBearerToken UserBearerToken = await LoginService.GetVerificaConsultor();

                    UsuarioServices.UsuarioApp.flConsultor = UserBearerToken.flConsultor;
                    UsuarioServices.SalvarUsuario(UsuarioServices.UsuarioApp);

                    //Criar página "EventosView"
                    App.Current.MainPage = new EventosView(new TabbedPage());
                }
                else
                {
                    IsBusy = false;
                    IsRunning = false;
                    await DialogServices.MostrarMensagem(result.error, result.error_description);
                }
            }
            catch
            {
                // IsBusy is left to the finally block, while IsRunning is cleared here; on success
                // IsRunning stays set because the whole page is replaced.
                IsRunning = false;
                await DialogServices.MostrarErroConexao();
                return;
            }
            finally
            {
                // Runs on every path past the busy check, including the return from the catch.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Método que chama a página de Cadastro
        /// </summary>
        public void ActionCadastro()
        {
            // IsBusy is raised before opening and not cleared here. The push is not awaited, so
            // the method returns before the sign-up page appears.
            if (IsBusy == false)
            {
                IsBusy = true;
                IsPage.Navigation.PushModalAsync(new CadastroView(IsPage, this));
            }
        }

        /// <summary>
        /// Método que chama a página de Esqueceu Senha
        /// </summary>
        public async void ActionEsqueceuSenha()
        {
            // Same busy rule as ActionCadastro, with the page shown as a popup and awaited.
            if (IsBusy == false)
            {
                IsBusy = true;
                await PopupNavigation.Instance.PushAsync(new EsqueceuSenhaView(this));
            }
        }

        #endregion

        #region Commads

        /// <summary>
        /// Command para executar o login
        /// </summary>
        public ICommand CmdEfetuarLogin
        {
            // Each read builds a new Command bound to PostLoginAsync.
            get => new Command(PostLoginAsync);
        }

        /// <summary>
        /// Chama a tela de Cadastro
        /// </summary>
        public ICommand CmdCadastro
        {
            get => new Command(ActionCadastro);
        }

        /// <summary>
        /// Chama a tela de Esqueceu a Senha
        /// </summary>
        public ICommand CmdEsqueceuSenha
        {
            get => new Command(ActionEsqueceuSenha);
        }

        #endregion
    }
}
