/*
 * Code-behind for a notifications page: it loads the XAML, binds a new NotificacoesViewModel, pads
 * the navigation stack's right side on Android, and clears any list selection.
 */
using GARVEDOR.MobileApp.Eventos.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificacoesView : ContentPage
    {
        public NotificacoesView()
        {
            // Must run first, because it creates StkNavigationCenter and ListaNotificacoes, which
            // later code uses.
            InitializeComponent();

            //Chamando o construtor da ViewModel
            this.BindingContext = new NotificacoesViewModel();

            if (Device.RuntimePlatform == (Device.Android))
            {
                StkNavigationCenter.Padding = new Thickness(0, 0, 45, 0);
            }
        }

        private void ListaNotificacoes_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises ItemSelected again with a null item; this handler just
            // sets null again.
            this.ListaNotificacoes.SelectedItem = null;
        }
    }
}
