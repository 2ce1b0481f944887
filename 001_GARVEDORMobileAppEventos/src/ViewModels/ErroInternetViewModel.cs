/*
 * Backs the no-connection page: CmdTestarConexao checks the connection again and, if it works,
 * replaces the application's main page based on the login check and the selected event.
 * IsCarregando shows progress. It is cleared only when the connection check fails, because every
 * other outcome replaces the page.
 */
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.Views;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    [Preserve(AllMembers = true)]
    public class ErroInternetViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private bool _isCarregando;

        public ErroInternetViewModel()
        {
        }

        public bool IsCarregando
        {
            get
            {
                return _isCarregando;
            }
            set
            {
                _isCarregando = value;
                OnPropertyChanged("IsCarregando");
            }
        }

        /// <summary>
        /// Order of decisions: with no connection, show a message and stay; if the login check
        /// fails, go to TabbedLoginView; if logged in with idEventoSelecionado 0, go to
        /// EventosView; otherwise go to the home page inside a new navigator.
        /// </summary>
        public async void ActionTestarConexao()
        {
            IsCarregando = true;
            if (ConexaoServices.VerificaConexao())
            {
                if ((await LoginServices.VerificaLogin()))
                {
                    if (Services.UsuarioServices.UsuarioApp.idEventoSelecionado == 0)
                    {
                        App.Current.MainPage = new EventosView(new TabbedPage());
                    }
                    else
                    {
                        // The new NavigationPage is stored in AppSettings.Navigator before it
                        // becomes the main page, because other view models push and pop through
                        // that shared navigator.
                        AppSettings.Navigator = new NavigationPage(new HomeLogadoView
                        {
                            
                        })
                        {
                            BarBackgroundColor = Xamarin.Forms.Color.FromHex("#990000"),
                            BarTextColor = Xamarin.Forms.Color.White
                        };
                        App.Current.MainPage = AppSettings.Navigator;
                    }
                }
                else
                {
                    App.Current.MainPage = new TabbedLoginView();
                }
            }
            else
            {
                // IsCarregando is cleared after the message call is awaited, so the progress state
                // lasts until that call completes.
                await DialogServices.MostrarMensagem("", "Não foi possível se conectar ao GARVEDOR EVENTS, verifique sua conexão de internet ou tente novamente mais tarde.");
                IsCarregando = false;
            }

        }

        public ICommand CmdTestarConexao
        {
            get
            {
                return new Command(() => ActionTestarConexao());
            }
        }
    }
}
