/*
 * Page that shows a progress bar over web navigation: the bar becomes visible when a navigation
 * starts and hides when it completes. Each time the page appears, the bar animates toward 90%.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameGovView : ContentPage
    {
        public GameGovView()
        {
            InitializeComponent();

            // On Android only, the navigation center stack gets 45 units of right padding.
            if (Device.RuntimePlatform == "Android")
                StkNavigationCenter.Padding = new Thickness(0, 0, 45, 0);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Stops at 0.9 after 900 ms. Nothing here moves it to 1.
            await ProgressPagina.ProgressTo(0.9, 900, Easing.SpringIn);
        }

        protected void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            ProgressPagina.IsVisible = true;
        }

        protected void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            ProgressPagina.IsVisible = false;
        }
    }
}
