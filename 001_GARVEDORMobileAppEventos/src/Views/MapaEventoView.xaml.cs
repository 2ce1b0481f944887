/*
 * Loads the event map page from compiled XAML, pads its navigation stack on Android only, then
 * binds a new MapaEventoViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;
using GARVEDOR.MobileApp.Eventos.ViewModels.MapaEvento;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapaEventoView : ContentPage
    {
        public MapaEventoView()
        {
            // Must run first, because StkNavigationCenter stays null until this loads the XAML.
            InitializeComponent();

            if (Device.RuntimePlatform == "Android")
            {
                // Thickness order is left, top, right, bottom, so only the right side gets 40.
                StkNavigationCenter.Padding = new Thickness(0, 0, 40, 0);
            }

            BindingContext = new MapaEventoViewModel();
        }
    }
}
