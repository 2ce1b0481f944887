/*
 * Sets up the events tab page and binds it to a view model that is kept for later use. Each time
 * the page appears, a consultant user gets a separate navigation root in place of the whole app,
 * and other users get their event list loaded.
 */
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventosView : ContentPage
    {
        private readonly EventosViewModel ViewModel;

        public EventosView(TabbedPage PageTabbedLogin)
        {
            InitializeComponent();

            BindingContext = ViewModel = new EventosViewModel(PageTabbedLogin, this);

            ViewModel.IsBusy = true;

            // iOS and macOS get 28 units of top padding and Android gets none; other platforms
            // keep the padding set in XAML.
            if (Device.RuntimePlatform == "iOS" || Device.RuntimePlatform == "macOS")
            {
                StackPrincipal.Padding = new Thickness(0, 28, 0, 0);
            }
            else if (Device.RuntimePlatform == "Android")
            {
                StackPrincipal.Padding = new Thickness(0);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {

                if (UsuarioServices.UsuarioApp.flConsultor)
                {
                    AppSettings.Navigator = new NavigationPage(new Consultor.ConsultorView())
                    {
                        BarBackgroundColor = Color.FromHex("#550000"),
                        BarTextColor = Color.White
                    };
                    // Replacing MainPage drops the tabbed page, so events are loaded only for
                    // non-consultant users.
                    Application.Current.MainPage = AppSettings.Navigator;
                }
                else
                {
                    ViewModel.GetEventosAsync(true);
                }
            }
            catch
            {

            }
        }

        private void ListaEventos_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection lets the same item be tapped again.
            ListaEventos.SelectedItem = null;
        }
    }
}
