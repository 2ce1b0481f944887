/*
 * Shows a popup for writing a new note on the material whose id is passed in. Taps on the
 * background do not close it, the note entry gets focus when it appears, and the close gesture
 * removes it.
 */
using System;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NovaAnotacaoView : Rg.Plugins.Popup.Pages.PopupPage
    {
        private readonly NovaAnotacaoViewModel ViewModel;
        public NovaAnotacaoView(int idMaterial)
        {
            InitializeComponent();

            // The field and the BindingContext hold the same view model instance.
            BindingContext = ViewModel = new NovaAnotacaoViewModel(idMaterial);

            CloseWhenBackgroundIsClicked = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Focus is set after the base call so the entry is ready to take input as the popup
            // shows.
            EntryAnotacao.Focus();
        }

        public async void OnClose()
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false reports the back press as unhandled and leaves it to the default
            // handling.
            return false;
        }

        private void TapGestureOnClose_Tapped(object sender, EventArgs e)
        {
            OnClose();
        }
    }
}
