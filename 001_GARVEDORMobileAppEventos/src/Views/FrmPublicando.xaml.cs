using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FrmPublicando : PopupPage
    {
        public FrmPublicando()
        {
            this.InitializeComponent();

            //Close popup page only if I want
            this.CloseWhenBackgroundIsClicked = false;
        }

        /// <summary>
        /// Pops the topmost popup, not necessarily this one; callers cannot await completion.
        /// </summary>
        public async void OnClose()
        {
            //dismiss popup page
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);

        }

        //Prevent pop page when tap alwilt (back button click)
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so only OnClose dismisses this
            // popup.
            return true;
        }

    }
}
