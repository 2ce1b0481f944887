/*
 * Login page that loads its compiled XAML, then binds to a LoginViewModel built from the enclosing
 * tabbed page and this page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginView : ContentPage
    {
        public LoginView(TabbedPage PageTabbedLogin)
        {
            InitializeComponent();

            this.BindingContext = new ViewModels.LoginViewModel(PageTabbedLogin, this);
        }
    }
}
