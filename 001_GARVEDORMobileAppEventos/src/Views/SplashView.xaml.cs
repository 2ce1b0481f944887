/*
 * When shown, the splash picks the app's first real page. With no connection it shows an error
 * page, and with no saved login it shows the tabbed login. With a login but no selected event (id
 * 0) it shows the event list. Otherwise it shows the home page inside a colored navigation page,
 * which is also stored in AppSettings.Navigator.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.Views.Erros;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashView : ContentPage
    {
        public SplashView()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (ConexaoServices.VerificaConexao())
            {
                //Verifica Login Salvo
                if (await LoginServices.VerificaLogin())
                {
                    // An id of 0 means no event has been chosen yet, so the user must pick one
                    // before reaching the home page.
                    if (UsuarioServices.UsuarioApp.idEventoSelecionado == 0)
                    {
                        // Assigning MainPage replaces the splash outright, so there is no back
                        // stack that could return to it.
                        Application.Current.MainPage = new EventosView(new TabbedPage());

                    }
                    else
                    {
                        AppSettings.Navigator = new NavigationPage(new HomeLogadoView())
                        {
                            BarBackgroundColor = Color.FromHex("#550000"),
                            BarTextColor = Color.White
                        };
                        Application.Current.MainPage = AppSettings.Navigator;

                    }

                }
                else
                {
                    Application.Current.MainPage = new TabbedLoginView();
                }
            }
            else
            {
                Application.Current.MainPage = new ErroInternetView();

            }

        }

    }
}
