/*
 * Shows a web address in an embedded web view under a title label. The constructor sets the title,
 * the source and the padding for each platform. On appearing, a progress bar animates while the
 * page loads. The first completed navigation hides the progress and loading panels and reveals the
 * web view.
 */
using GARVEDOR.MobileApp.Eventos.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavegadorView : ContentPage
    {
        public NavegadorView(string titulo, string URL)
        {
            InitializeComponent();
            this.BindingContext = new NavegadorViewModel(this);

            // iOS and macOS get 28 units of top padding and Android gets none; other platforms
            // keep the padding set in XAML.
            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.macOS)
            {
                StackPrincipal.Padding = new Thickness(0, 28, 0, 0);
            }
            else if(Device.RuntimePlatform == Device.Android)
            {
                StackPrincipal.Padding = new Thickness(0);
            }

            LabelTitulo.Text = titulo;
            WebViewNavegacao.Source = URL;

        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();    
            // Animates to 0.9 over 900 ms and never reaches 1, because OnNavigated hides the bar
            // once loading finishes.
            await ProgressPagina.ProgressTo(0.9, 900, Easing.SpringIn);
        }


        void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            ProgressPagina.IsVisible = false;
            StacKCarregando.IsVisible = false;
            WebViewNavegacao.IsVisible = true;
        }

        void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
        }
    }
}
