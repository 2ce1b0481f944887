/*
 * Hosts a page whose progress bar animates toward 0.9 on appearing, shows during web navigation
 * and hides once navigation completes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LocalizacaoView : ContentPage
	{
		public LocalizacaoView ()
		{ 
			InitializeComponent ();

			// Only on Android, the navigation-center stack gets 40 units of right padding.
			if(Device.RuntimePlatform == "Android"){
				StkNavigationCenter.Padding = new Thickness(0, 0, 40, 0);
			}
		}

		protected async override void OnAppearing()
		{
			base.OnAppearing();

			// Animates to 0.9, not 1.0, over 900 ms; hiding is left to OnNavigated.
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
