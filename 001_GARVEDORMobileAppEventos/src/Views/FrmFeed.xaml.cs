/*
 * Shows a feed page whose FeedVM is both its binding context and the source it loads from at
 * construction; if loading throws, the page pops itself off the app's shared navigator.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Extended;
using GARVEDOR.MobileApp.Eventos.Feed;
using ZXing.Mobile;
using GARVEDOR.MobileApp.Eventos.Models;

namespace GARVEDOR.MobileApp.Eventos.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FrmFeed : ContentPage
	{
        readonly FeedVM ViewModel;

        public FrmFeed()
		{
            InitializeComponent();

            // One instance serves both roles, so the IsBusy changes made while loading reach the
            // bound view.
            BindingContext = ViewModel = new FeedVM();
            InicializaFeed();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection right away drops the highlight, so a row acts like a tap
            // rather than staying selected.
            lstFeed.SelectedItem = null;

        }

        public async void InicializaFeed()
        {
            try
            {
                ViewModel.IsBusy = true;
                ViewModel.InicializaFeed();
                ViewModel.IsBusy = false;
            }
            catch
            {
                // Any exception skips resetting IsBusy and leaves this page.
                await AppSettings.Navigator.Navigation.PopAsync();
            }

        }

    }
}
