/*
 * Shows a settings popup bound to its own new ConfigViewModel, keeping the caller's
 * HomeLogadoViewModel only so its IsBusy flag is cleared when the popup disappears.
 */
using GARVEDOR.MobileApp.Eventos.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigView : PopupPage
    {

        readonly HomeLogadoViewModel ViewModel;

        public ConfigView(HomeLogadoViewModel p_ViewModel)
        {
            InitializeComponent();
            BindingContext = new ConfigViewModel();
            ViewModel = p_ViewModel;
        }

        protected override void OnDisappearing()
        {
            // Runs when the popup is popped, including through OnClose, so the calling page stops
            // showing as busy.
            ViewModel.IsBusy = false;
            base.OnDisappearing();
        }

        private async void OnClose(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
