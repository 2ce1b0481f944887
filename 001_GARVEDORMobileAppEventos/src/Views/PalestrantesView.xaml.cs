/*
 * Shows the speaker list. The constructor binds a new view model and marks it busy. Each time the
 * page appears, it awaits the view model's speaker fetch, clears the busy flag and replaces the
 * bound collection with the result. A null result leaves the page busy.
 */
using System;
using System.Collections.ObjectModel;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using GARVEDOR.MobileApp.Eventos.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PalestrantesView : ContentPage
    {

        private readonly PalestrantesViewModel ViewModel;

        public PalestrantesView()
        {
            InitializeComponent();
            // The instance is also kept in a field so OnAppearing can reach it without casting
            // BindingContext.
            BindingContext = ViewModel = new PalestrantesViewModel();
            ViewModel.IsBusy = true;

            if (Device.RuntimePlatform == "Android")
            {
                // Only Android gets 40 units of right padding on the navigation stack.
                StkNavigationCenter.Padding = new Thickness(0, 0, 40, 0);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // OnAppearing runs on every return to the page, so the list is fetched again each
                // time.
                var listPalestrante = await ViewModel.GetPalestrantesAsync(true);

                if (listPalestrante != null)
                {
                    ViewModel.IsBusy = false;
                    ViewModel.Palestrantes = new ObservableCollection<Palestrante>(listPalestrante);
                }
            }
            catch (Exception)
            {
            }

        }
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection removes the highlight and lets the same row raise
            // ItemSelected again when tapped.
            lstViewPalestrantes.SelectedItem = null;
        }
    }
}
