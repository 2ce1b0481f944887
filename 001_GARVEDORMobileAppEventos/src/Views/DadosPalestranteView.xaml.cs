/*
 * Shows a speaker's details in a popup, binding the page to a view model built from the given
 * speaker.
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
    public partial class DadosPalestranteView : Rg.Plugins.Popup.Pages.PopupPage
    {
        public DadosPalestranteView(Palestrante Palestrante)
        {
            InitializeComponent();
            BindingContext = new DadosPalestranteViewModel(Palestrante);
        }
        private async void OnClose(object sender, EventArgs e)
        {
            // Pops the topmost popup from the popup stack, which closes this page when it is the
            // one on top.
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
