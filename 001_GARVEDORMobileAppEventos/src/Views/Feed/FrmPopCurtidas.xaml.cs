/*
 * Shows a popup listing the likes of one feed item, bound to a view model built from its id, and
 * closes by popping the top popup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using GARVEDOR.MobileApp.Eventos.ViewModels.Feed;

namespace GARVEDOR.MobileApp.Eventos.Views.Feed {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrmPopCurtidas : PopupPage {
        public FrmPopCurtidas(int p_idFeed) {
            InitializeComponent();
            
            this.BindingContext = new CurtidasVM (p_idFeed);
        }

        public async void OnClose() {
            await PopupNavigation.Instance.PopAsync();
        }

        private void ListaCurtidas_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            // Clearing the selection at once keeps rows from staying highlighted and lets the same
            // row fire again.
            ListaCurtidas.SelectedItem = null;
        }

        private async void ButtonVoltar_Clicked(object sender, EventArgs e) {
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
