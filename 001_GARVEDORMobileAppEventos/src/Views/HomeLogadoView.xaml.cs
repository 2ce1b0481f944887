/*
 * Shows the logged-in home page bound to one view model; each time the page appears it fetches the
 * event data, storing all of it on the first successful load and afterwards copying only the
 * next-activity field into the object already held.
 */
using Acr.UserDialogs;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeLogadoView : ContentPage {
        HomeLogadoViewModel ViewModel;
        /// <summary>
        /// False until a load has produced event data; OnAppearing uses it to choose a full load or
        /// a partial refresh.
        /// </summary>
        bool _Carregou { get; set; }
        public HomeLogadoView() {
            InitializeComponent();

            BindingContext = ViewModel = new HomeLogadoViewModel();

            NavigationPage.SetHasNavigationBar(this, false);

            if (Device.Idiom == TargetIdiom.Tablet) {
                StkGeral.Padding = new Thickness(50, 15);
                ImagemEvento.HeightRequest = 150;
            }
        }
        protected async override void OnAppearing() {
            base.OnAppearing();

            // Any exception from the fetch is swallowed, so the page keeps whatever data it
            // already holds.
            try {
                if (!_Carregou)
                    ViewModel.IsDadosDadosMobile = await ViewModel.GetDadosEventoAsync();
                else {
                    var dados = await ViewModel.GetDadosEventoAsync();
                    // Only this field is replaced; the other fields from the first load stay as
                    // they were.
                    ViewModel.IsDadosDadosMobile.dsProximaAtividade = dados.dsProximaAtividade;
                }
            }
            catch {
            }
            finally {
                // Set only once the event data is there, so after a failed first load the next
                // visit loads everything again.
                _Carregou = ViewModel.IsDadosDadosMobile != null;
            }
        }

        /// <summary>
        /// The popup receives this page's own view model instance rather than a new one.
        /// </summary>
        private async void Tapped_AbrirConfig(object sender, EventArgs e) =>
            await PopupNavigation.Instance.PushAsync(new ConfigView(ViewModel));
    }
}
