/*
 * Builds an annotations page for one material, binding it to a view model created from the
 * material id and name, then loads that view model's annotation items the first time the page
 * appears and leaves the page if loading throws.
 */
using System;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnotacoesView : ContentPage
    {
        private readonly AnotacoesViewModel ViewModel;

        /// <summary>
        /// Stays false until a load succeeds, so returning to this page does not reload the items.
        /// </summary>
        private bool InicializouAnotacao { get; set; } = false;

        public AnotacoesView(int p_idMaterial, string p_nmMaterial)
        {
            InitializeComponent();

            if (Device.RuntimePlatform == Device.Android)
            {
                StkNavigationCenter.Padding = new Thickness(0, 0, 30, 0);
            }

            // The same instance backs the XAML bindings and the code below.
            this.BindingContext = ViewModel = new AnotacoesViewModel(p_idMaterial, p_nmMaterial);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!InicializouAnotacao)
            {
                try
                {
                    ViewModel.ItensAnotacoes = await ViewModel.GetAnotacoesAsync(true);
                    ViewModel.IsBusy = false;
                    // Set only after success.
                    InicializouAnotacao = true;
                }
                catch
                {
                    // Any exception from loading pops this page.
                    await AppSettings.Navigator.Navigation.PopAsync();
                }
            }
        }
    }
}
