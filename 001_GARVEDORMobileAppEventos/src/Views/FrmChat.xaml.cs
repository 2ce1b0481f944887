/*
 * Chat page whose bindings come from a ChatVM built from the chat id and the friend's email, with
 * the page itself passed in, and which scrolls its message list to the newest entry on request.
 */
using GARVEDOR.MobileApp.Eventos.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrmChat : ContentPage
    {
        ChatVM _chatVM;

        public FrmChat(int p_idFeedAmizadeChat, string p_dsEmailAmigo)
        {
            InitializeComponent();
            this.BindingContext = _chatVM = new ChatVM(this, p_idFeedAmizadeChat, p_dsEmailAmigo);
        }

        private void MessagesListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection keeps tapped messages from staying highlighted.
            MessagesListView.SelectedItem = null;
        }

        public void AjustaChatParaBaixo()
        {
            // Scrolling runs on the UI thread, so this method may be called from background work.
            Device.BeginInvokeOnMainThread(() =>
            {
                var item = MessagesListView.ItemsSource.Cast<object>().LastOrDefault();
                MessagesListView.ScrollTo(item, ScrollToPosition.End, true);
            });
        }
    }
}
