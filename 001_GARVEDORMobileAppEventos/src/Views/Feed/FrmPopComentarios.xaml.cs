/*
 * Shows a feed item's comments in a popup, bound to a ComentariosVM built from the feed id and the
 * calling FeedItem; the back button and OnClose both pop the top popup with animation.
 */
namespace GARVEDOR.MobileApp.Eventos.Views.Feed
{
    using GARVEDOR.MobileApp.Eventos.Models;
    using GARVEDOR.MobileApp.Eventos.ViewModels.Feed;
    using Rg.Plugins.Popup.Pages;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrmPopComentarios : PopupPage
    {
        public FrmPopComentarios(int p_idFeed, FeedItem p_TelaAnterior)
        {
            InitializeComponent();
            BindingContext = new ComentariosVM(p_idFeed, p_TelaAnterior);
        }

        public async void OnClose()
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

        private void ListaComentarios_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection at once stops rows staying highlighted and lets a tap on the
            // same row raise ItemSelected again.
            ListaComentarios.SelectedItem = null;
        }

        private async void ButtonVoltar_Clicked(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }
    }
}
