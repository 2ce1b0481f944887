/*
 * Xamarin.Forms page that loads its XAML, binds to a fresh NovaConversaVM, and clears each
 * friend-list selection so items don't stay highlighted.
 */
using GARVEDOR.MobileApp.Eventos.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FrmNovaConversa : ContentPage
	{
		public FrmNovaConversa()
		{
			InitializeComponent();

            BindingContext = new NovaConversaVM();
        }


        private void ListAmigos_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Resetting to null lets the same friend be tapped again.
            ListAmigos.SelectedItem = null;
        }
    }
}
