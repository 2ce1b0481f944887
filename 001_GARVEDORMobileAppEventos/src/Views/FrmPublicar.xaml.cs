/*
 * Popup page whose XAML binds to a PublicarVM built from the given FeedVM; its close handler pops
 * the topmost popup.
 */
using GARVEDOR.MobileApp.Eventos.Feed;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrmPublicar : PopupPage
    {
        public FrmPublicar(FeedVM p_FeedVM)
        {
            InitializeComponent();
            // XAML bindings resolve against this PublicarVM rather than the FeedVM passed in.
            BindingContext = new PublicarVM(p_FeedVM);
        }

        private async void OnClose(object sender, EventArgs e)
        {
            // Pops whichever popup is topmost, which is this page only if nothing was pushed above
            // it.
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
