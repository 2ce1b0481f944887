/*
 * Binds the page to a new PalestrasViewModel, shows it busy until the first OnAppearing loads the
 * palestras list, then clears the busy and reloading flags; if the load throws, the page is popped
 * from navigation instead.
 */
using Lottie.Forms;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PalestrasView : ContentPage
    {
        readonly PalestrasViewModel ViewModel;

        /// <summary>
        /// Set in finally, so the load runs only on the first appearance, whether it succeeded or
        /// failed.
        /// </summary>
        bool _Carregou { get; set; }

        public PalestrasView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new PalestrasViewModel();

            ViewModel.IsBusy = true;

            if (Device.RuntimePlatform == Device.Android)
            {
                StkNavigationCenter.Padding = new Thickness(0, 0, 45, 0);
            }
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                if (!_Carregou)
                {
                    ViewModel.IsListPalestras = await ViewModel.GetPalestrasAsync(true);
                    ViewModel.IsBusy = false;
                    ViewModel.IsRecarregando = false;
                }
            }
            catch (Exception)
            {
                // IsBusy is left true here, because the page is leaving.
                await AppSettings.Navigator.Navigation.PopAsync();
            }
            finally
            {
                _Carregou = true;
            }
        }

        void ListaPalestras_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises this event again with a null item, which just sets
            // null again.
            ListaPalestras.SelectedItem = null;
        }
    }
}
