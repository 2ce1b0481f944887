/*
 * Page with three lists whose bindings resolve against an AmigosVM created in the constructor.
 * Each list's selection handler clears that list's selection at once, so no row stays selected.
 */
using GARVEDOR.MobileApp.Eventos.ViewModels.Feed;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrmAmigos : ContentPage
    {
        public FrmAmigos()
        {
            // Loads the XAML and creates the named lists before the handlers can use them.
            InitializeComponent();

            this.BindingContext = new AmigosVM();

        }

        void ListAmigos_ItemSelected(System.Object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing raises ItemSelected once more with a null item. This handler then sets null
            // again, which changes nothing, so it does not loop.
            ListAmigos.SelectedItem = null;
        }

        void ListAmigosRecebidos_ItemSelected(System.Object sender, SelectedItemChangedEventArgs e)
        {
            ListAmigosRecebidos.SelectedItem = null;
        }

        void ListAmigosEnviados_ItemSelected(System.Object sender, SelectedItemChangedEventArgs e)
        {
            ListAmigosEnviados.SelectedItem = null;
        }
    }
}
