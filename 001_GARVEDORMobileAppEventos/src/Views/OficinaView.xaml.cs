/*
 * Popup page that shows one workshop or talk, picked by a type string and an id. The constructor
 * keeps the type and binds a view model built from the id. When the popup appears, the type sets
 * the label text and which loader fills the view model. Any exception during loading closes the
 * popup.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OficinaView : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Only "OFICINA" and "PALESTRA" are handled; any other value leaves the label and the data
        /// unloaded.
        /// </summary>
        private string tpOficina { get; set; }
        private readonly OficinaViewModel ViewModel;
        public OficinaView(string p_tpOficina, int p_idOficina)
        {
            InitializeComponent();

            tpOficina = p_tpOficina;

            // OnAppearing relies on this same instance through ViewModel.
            BindingContext = ViewModel = new OficinaViewModel(p_idOficina);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                if (tpOficina == "OFICINA")
                {
                    LblTpOficina.Text = "Oficina: ";
                    ViewModel.IsOficina = await ViewModel.GetOficinaAsync();
                }
                else if (tpOficina == "PALESTRA")
                {
                    LblTpOficina.Text = "Palestra: ";
                    // Talks hide the workload label.
                    lblCargaHoraria.IsVisible = false;
                    ViewModel.IsOficina = await ViewModel.GetPalestraAsync();
                }
            }

            catch
            {
                // Any failure while loading closes this popup rather than showing empty details.
                await PopupNavigation.Instance.PopAsync();
            }
        }
        /// <summary>
        /// Bound to the close control, it pops this popup.
        /// </summary>
        private async void OnClose(object sender, System.EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }

    }
}
