/*
 * A modal popup page that stays open until OnClose pops it, since background taps and the back
 * button are both ignored.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrmPublicouOK : Rg.Plugins.Popup.Pages.PopupPage
    {
        public FrmPublicouOK()
        {
            InitializeComponent();

            CloseWhenBackgroundIsClicked = false;
        }

        public async void OnClose()
        {
            // Pops the topmost popup with animation.
            await PopupNavigation.Instance.PopAsync(true); ;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled.
            return true;
        }
    }
}
