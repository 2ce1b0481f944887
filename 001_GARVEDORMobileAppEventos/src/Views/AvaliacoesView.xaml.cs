/*
 * Page listing workshop evaluations: the constructor binds a new view model and marks it busy, and
 * each time the page appears the evaluations are fetched and placed in the view model's collection
 * before busy is cleared.
 */
using GARVEDOR.MobileApp.Eventos.Views;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARVEDOR.MobileApp.Eventos.Models;
using System.Collections.ObjectModel;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvaliacoesView : ContentPage
    {
        readonly AvaliacoesViewModel ViewModel;

        public AvaliacoesView()
        {
            InitializeComponent();

            BindingContext = ViewModel = new AvaliacoesViewModel();
            // Busy starts true so the page shows its loading state before the first fetch.
            ViewModel.IsBusy = true;

            if (Device.RuntimePlatform == Device.Android)
                StkNavigationCenter.Padding = new Thickness(0, 0, 40, 0);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                var oficinas = await ViewModel.GetAvaliacoesAsync(true);
                // A new collection replaces the old one, so each appearance rebinds the full list.
                ViewModel.Oficinas = new ObservableCollection<DadosAvaliacaoOficina>(oficinas);
                ViewModel.IsBusy = false;
            }
            catch { }

        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection at once drops the highlight and lets the same row be tapped
            // again.
            lstOficinas.SelectedItem = null;
        }
    }
}
