/*
 * Page listing the materials of one talk. The constructor builds the view model from the talk and
 * marks it busy. The first appearance loads the materials once and then clears the busy flag, and
 * tapping an item only clears the selection.
 */
using System;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MateriaisView : ContentPage
    {
        /// <summary>
        /// Set in the finally block, so the load runs on the first appearance only, even if it
        /// threw.
        /// </summary>
        private bool _Carregou { get; set; }
        private readonly MateriaisViewModel ViewModel = null;

        public MateriaisView(DadosMobilePalestras p_Palestra)
        {
            InitializeComponent();

            // Definir contexto da ViewModel.
            BindingContext = ViewModel = new MateriaisViewModel(p_Palestra);
            // Stays true until the first load completes without an exception.
            ViewModel.IsBusy = true;

            // Efetuar ajustes para Android.
            if (Device.RuntimePlatform == "Android")
            {
                StkNavigationCenter.Padding = new Thickness(0, 0, 45, 0);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                if (!_Carregou)
                {
                    // Efetuar load dos materiais...
                    this.ViewModel.IsListMateriais = await this.ViewModel.GetMateriaisPalestra(true);
                    this.ViewModel.IsBusy = false;
                }
            }
            catch { }
            finally
            {
                // Set even after a failed load, so a later appearance does not retry.
                _Carregou = true;
            }
        }

        private void ListaMateriais_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection lets the same item be tapped again.
            ListaMateriais.SelectedItem = null;
        }
    }
}
