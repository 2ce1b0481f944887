namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    using System;
    using System.Windows.Input;
    using GARVEDOR.MobileApp.Eventos.Interfaces;
    using GARVEDOR.MobileApp.Eventos.Models;
    using GARVEDOR.MobileApp.Eventos.Services;
    using Xamarin.Forms;

    /// <summary>
    /// Config view model.
    /// </summary>
    public class ConfigViewModel : BaseViewModel
    {
        private readonly IHomeLogadoService HomeLogadoService;      

		Usuario _isUsuario;

		/// <summary>
		/// The is usuario.
		/// </summary>
		public Usuario IsUsuario
		{
			get
			{
				return _isUsuario;
			}
			set
			{
				_isUsuario = value;
				OnPropertyChanged("IsUsuario");
			}
		}

        /// <summary>
        /// Initializes a new instance of the ConfigViewModel class.
        /// </summary>
        public ConfigViewModel()
        {
            HomeLogadoService = DependencyService.Get<IHomeLogadoService>();
            IsUsuario = new Usuario
            {
                dsEmail = UsuarioServices.UsuarioApp.dsEmail
            };
        }

        /// <summary>
        /// Actions the alterar senha.
        /// </summary>
        public async void ActionAlterarSenha()
		{
            if (IsBusy == false)
            {
                IsBusy = true;
			    // The change is attempted only when dsSenhaConfirma equals dsLogin. Two nulls also
			    // count as equal.
			    if (IsUsuario.dsSenhaConfirma == IsUsuario.dsLogin)
			    {
				    string retorno;
				    try
				    {
					    retorno = await HomeLogadoService.PostAlterarSenhaAsync(IsUsuario);
                        // Success is recognised only by this exact reply text. Any other reply is
                        // shown to the user unchanged.
                        if (retorno == "Senha Alterada Com Sucesso!")
					    {
						    var user = UsuarioServices.UsuarioApp;
						    // The stored user keeps no password (renewal uses the refresh token); it
						    // is saved and reloaded before the form resets.
						    user.dsSenha = null;
						    UsuarioServices.SalvarUsuario(user);
						    UsuarioServices.CarregaUsuario();
						    // The form is reset with only the email, so the typed password fields
						    // are cleared.
						    IsUsuario = new Usuario
						    {
							    dsEmail = UsuarioServices.UsuarioApp.dsEmail
						    };
						    await DialogServices.MostrarMensagem("", retorno);
					    }
					    else
					    {
						    await DialogServices.MostrarMensagem("", retorno);
					    }
                        // IsBusy is cleared on every branch, otherwise later taps would be
                        // ignored.
                        IsBusy = false;
				    }
				    catch
				    {
					    await DialogServices.MostrarMensagem("", "Não foi possível recuperar sua senha agora, tente novamente mais tarde !");
                        IsBusy = false;
				    }
			    }
			    else
			    {
				    await DialogServices.MostrarMensagem("", "Nova Senha Não Confere !");
                    IsBusy = false;
			    }
            }
        }
        /// <summary>
        /// Gets the action fazer login tela.
        /// </summary>
        /// <value>The action fazer login tela.</value>
        public ICommand CmdAlterarSenha => new Command(ActionAlterarSenha);
    }
}
