/*
 * A loading popup that blocks the user: background taps and the back button cannot close it, and
 * only OnClose removes it by popping the topmost popup with animation.
 */
using System;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    public partial class FrmCarregando : Rg.Plugins.Popup.Pages.PopupPage
    {
        public FrmCarregando()
        {
            this.InitializeComponent();

            this.CloseWhenBackgroundIsClicked = false;
        }

        public async void OnClose()
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the popup stays open.
            return true;
        }
    }
}
