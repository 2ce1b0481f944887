/*
 * Loads the XAML layout, then adds three tabs in code: feed, friends and chat, each with its own
 * icon.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrmFeedMaster : TabbedPage
    {
        public FrmFeedMaster()
        {
            // Must run first, because StkNavigationCenter is created here and is used just below.
            InitializeComponent();

            if (Device.RuntimePlatform == "Android")
            {
                // Only on Android, 45 units of right padding are set; other platforms keep the
                // XAML value.
                StkNavigationCenter.Padding = new Thickness(0, 0, 45, 0);
            }            

            // Tabs appear in the order they are added.
            Children.Add(new FrmFeed()
            {                    
                IconImageSource = "ic_feed"
            });
            Children.Add(new FrmAmigos()
            {
                IconImageSource = "ic_amigos"
            });
            Children.Add(new FrmBatePapo()
            {
                IconImageSource = "ic_chat"
            });         
            
        }
    }
}
