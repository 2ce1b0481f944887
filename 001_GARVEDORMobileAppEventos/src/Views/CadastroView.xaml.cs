/*
 * Shows a registration page whose binding context is a CadastroViewModel built from the login
 * page, and when the page disappears it clears the busy flag on the LoginViewModel passed in.
 */
using Acr.UserDialogs;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CadastroView : ContentPage
	{
        readonly LoginViewModel ViewModelLogin;
        public CadastroView(ContentPage ViewLogin , LoginViewModel p_ViewModelLogin)
		{
			InitializeComponent ();

            // iOS and macOS get 28 units of top padding and Android gets none; other platforms
            // keep the XAML padding.
            if (Device.RuntimePlatform == "iOS" || Device.RuntimePlatform == "macOS")
            {
                StackPrincipal.Padding = new Thickness(0, 28, 0, 0);
            }
            else if (Device.RuntimePlatform == "Android")
            {
                StackPrincipal.Padding = new Thickness(0, 0, 0, 0);
            }

            BindingContext = new CadastroViewModel(ViewLogin);
            ViewModelLogin = p_ViewModelLogin;
        }

        protected override void OnDisappearing()
        {
            // Whenever this page leaves the screen, the login view model stops reporting busy.
            ViewModelLogin.IsBusy = false;
         
            base.OnDisappearing();
        }
    }
}
