/*
 * Shows or downloads a participant's certificate once the page appears. The constructor stores the
 * participant id and the action text, and OnAppearing asks the view model for the certificate URL.
 * "Visualizar" loads the URL into the page's WebView through the Google Docs viewer. "Download"
 * hands it to the system launcher and then leaves the page.
 */
using GARVEDOR.MobileApp.Eventos.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificadoView : ContentPage
    {
        private readonly int idGeracaoParticipante;
        private readonly string tp_Btn;
        private readonly CertificadoViewModel ViewModel;

        public CertificadoView(int p_idGeracaoParticipante, string p_tp_Btn)
        {
            InitializeComponent();
            BindingContext = ViewModel = new CertificadoViewModel();
            idGeracaoParticipante = p_idGeracaoParticipante;
            tp_Btn = p_tp_Btn;
        }

        /// <summary>
        /// This runs on every appearance, so returning to the page fetches the URL again.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                string UrlCertificado = await ViewModel.GetUrlCertificado(true, idGeracaoParticipante);

                // A null URL, or an action text other than the two handled, leaves the page open
                // and empty.
                if (UrlCertificado != null)
                {
                    // The URL is escaped because it is passed as a query value to the viewer.
                    if (tp_Btn == "Visualizar")
                        WebViewNavegacao.Source = new UrlWebViewSource { Url = $"https://docs.google.com/gview?url={Uri.EscapeDataString(UrlCertificado)}" };

                    else if (tp_Btn == "Download")
                    {
                        if (await Launcher.CanOpenAsync(UrlCertificado))
                            await Launcher.OpenAsync(UrlCertificado);

                        // The page closes even when the launcher cannot open the URL.
                        await AppSettings.Navigator.PopAsync();
                    }
                }
            }
            catch
            {
                // Any failure, including the fetch, closes the page.
                await AppSettings.Navigator.PopAsync();
            }
        }
    }
}
