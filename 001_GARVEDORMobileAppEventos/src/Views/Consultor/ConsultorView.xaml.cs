/*
 * Binds the page to a new ConsultorViewModel and hides its navigation bar; each time the page
 * appears, it requests storage-write and camera permissions, then copies the app user's email into
 * IsLoginConsultor.
 */
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.ViewModels.Consultor;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views.Consultor 
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsultorView : ContentPage
    {
        public ConsultorViewModel ViewModel { get; set; }

        public ConsultorView()
        {
            InitializeComponent();
            // Keeping the bound instance in ViewModel lets OnAppearing update what the page
            // displays.
            this.BindingContext = ViewModel = new ConsultorViewModel();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
               // The requests run one after another; any exception, including one from either
               // request, skips the email assignment and is swallowed by the empty catch.
               await Permissions.RequestAsync<Permissions.StorageWrite>();
               await Permissions.RequestAsync<Permissions.Camera>();
               ViewModel.IsLoginConsultor = UsuarioServices.UsuarioApp.dsEmail;
            }
            catch
            {
            }
        }
    }
}
