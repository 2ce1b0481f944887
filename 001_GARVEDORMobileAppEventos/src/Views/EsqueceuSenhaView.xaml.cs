/*
 * Popup page with its own fresh view model, holding the caller's login view model only so that
 * login's busy flag is cleared whenever the popup goes away.
 */
using GARVEDOR.MobileApp.Eventos.ViewModels;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EsqueceuSenhaView : PopupPage
    {

        private readonly LoginViewModel ViewModelLogin;
        public EsqueceuSenhaView(LoginViewModel p_ViewModelLogin)
        {
            InitializeComponent();
            BindingContext = new EsqueceuSenhaViewModel();
            ViewModelLogin = p_ViewModelLogin;
        }

        protected override void OnDisappearing()
        {
            // Runs on any dismissal, including the close handler below, so login is released from
            // busy however the popup ends.
            ViewModelLogin.IsBusy = false;
            base.OnDisappearing();
        }
        private async void OnClose(object sender, EventArgs e)
        {
            // Pops the topmost popup on the shared popup stack.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
    }
}
