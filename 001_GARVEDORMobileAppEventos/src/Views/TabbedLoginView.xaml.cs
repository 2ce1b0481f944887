/*
 * Tabbed page that builds its tabs in code, passing itself to each tab page's constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabbedLoginView : Xamarin.Forms.TabbedPage
    {
        public TabbedLoginView ()
		{ 
            InitializeComponent();

            // Insertion order sets tab order: login first, events second.
            Children.Add(new LoginView(this));
            Children.Add(new EventosView(this));
        }
    }
}
