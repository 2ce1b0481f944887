using GARVEDOR.MobileApp.Eventos.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrmBatePapo : ContentPage
    {
        public FrmBatePapo()
        {
            InitializeComponent();

            // BatePapoVM connects the chat and loads the first page of conversations.
            BindingContext = new BatePapoVM();
        }

        private void ListChat_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Rows act through their own taps; clearing keeps them unhighlighted.
            ListChat.SelectedItem = null;
        }
    }
}
