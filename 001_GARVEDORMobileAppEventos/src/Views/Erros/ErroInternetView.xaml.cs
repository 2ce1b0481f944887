/*
 * A Xamarin.Forms page that loads its compiled XAML layout and binds it to a new
 * ErroInternetViewModel.
 */
using GARVEDOR.MobileApp.Eventos.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views.Erros
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErroInternetView : ContentPage
    {
        readonly ErroInternetViewModel ViewModel;

        public ErroInternetView()
        {
            InitializeComponent();
            // The field and BindingContext hold the same instance, so code-behind and XAML
            // bindings share one view model.
            BindingContext = ViewModel = new ErroInternetViewModel();
        }
    }
}
