/*
 * Shows one event material either in an embedded Google Docs viewer or by downloading it as a PDF
 * and passing it to the system share sheet. The constructor picks the mode from the button type.
 * In download mode it subscribes to the downloader's completion event and then starts the
 * download, while OnAppearing pops the page. The participant manual also gets its own download
 * button with a fixed file name, and flManualEvento tells the handler which saved path to share.
 */
using System;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaterialView : ContentPage
    {
        /// <summary>
        /// The service is resolved once per page, so the button and the constructor share the same
        /// completion event.
        /// </summary>
        private readonly Interfaces.IDownloader downloader = DependencyService.Get<Interfaces.IDownloader>();

        public bool flManualEvento { get; set; }
        public string UrlManualEvento { get; set; } = "";
        public int idMaterial { get; set; }
        readonly string tp_Btn;

        public MaterialView(string p_Material, string p_Urlmaterial, int p_idMaterial, string p_tp_Btn)
        {
            InitializeComponent();

            BindingContext = new MaterialViewModel(p_Material, p_idMaterial);

            // A material id of 0 hides StackNovaAnotacao.
            if (p_idMaterial == 0)
            {
                StackNovaAnotacao.IsVisible = false;
            }

            tp_Btn = p_tp_Btn;

            if (p_Material == "Manual do Participante")
            {
                flManualEvento = true;
                UrlManualEvento = p_Urlmaterial;
                BtnDownload.IsVisible = true;
            }
            else
            {
                flManualEvento = false;

            }

            // Any other button type leaves the WebView empty and starts no download.
            if (tp_Btn == "Visualizar") //visualizar
            {
                // The material URL is escaped because it is passed as a query parameter, so its
                // own '?' or '&' would otherwise split it.
                WebViewNavegacao.Source = "https://docs.google.com/gview?url=" + Uri.EscapeDataString(p_Urlmaterial);
            }
            else if (tp_Btn == "Download") //download
            {
                // Subscribing before DownloadFile means a completion raised during the call is
                // still caught.
                downloader.OnFileDownloaded += OnFileDownloaded;

                StackNovaAnotacao.IsVisible = false;

                this.idMaterial = p_idMaterial;

                if (!string.IsNullOrEmpty(p_Urlmaterial))
                {
                    // For example, id 7 saves as "Material7.pdf", and the handler rebuilds the
                    // same name from idMaterial.
                    downloader.DownloadFile(p_Urlmaterial, "Material" + p_idMaterial.ToString() + ".pdf");
                }
            }
        }

        /// <summary>
        /// The handler is released on every outcome; it only acts when the file was saved. A
        /// failed download raises nothing visible.
        /// </summary>
        async void OnFileDownloaded(object sender, Interfaces.DownloadEventArgs e)
        {
            downloader.OnFileDownloaded -= OnFileDownloaded;
            if (e.FileSaved)
            {
                try
                {
                    if (flManualEvento)
                    {
                        string arquivo = downloader.GetPathFile() + "/" + "ManualParticipante.pdf";

                        await Share.RequestAsync(new ShareFileRequest
                        {
                            Title = Title,
                            File = new ShareFile(arquivo)
                        });

                        // The flag is cleared so a later completion on this page shares the
                        // id-based file instead.
                        flManualEvento = false;
                    }
                    else
                    {
                        string arquivo = downloader.GetPathFile() + "/" + "Material" + idMaterial.ToString() + ".pdf";

                        await Share.RequestAsync(new ShareFileRequest
                        {
                            Title = Title,
                            File = new ShareFile(arquivo)
                        });
                    }
                }
                catch
                {
                }


            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Download mode has nothing to display, so the page is removed as soon as it shows.
            if (tp_Btn == "Download")
            {
                await AppSettings.Navigator.PopAsync();
            }


        }

        private void BtnDownload_Clicked(object sender, EventArgs e)
        {

            // The handler unsubscribes itself after each completion, so each click has to
            // subscribe again.
            downloader.OnFileDownloaded += OnFileDownloaded;

            downloader.DownloadFile(UrlManualEvento, "ManualParticipante.pdf");
        }

    }
}
