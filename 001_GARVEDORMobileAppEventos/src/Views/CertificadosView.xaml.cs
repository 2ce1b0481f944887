/*
 * Shows whether the current event's certificate is available for the signed-in participant, lists
 * workshop certificates, and lets the user view the event certificate or download and share it.
 * OnAppearing subscribes to the platform downloader's completion event and loads the data through
 * the view model, and OnDisappearing unsubscribes. The Evento flag is set before a download starts
 * and cleared when it completes. It decides which PDF name the share request opens.
 * idGeracaoParticipanteEvento is filled during the load and is the id passed to both the view and
 * download actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using GARVEDOR.MobileApp.Eventos.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARVEDOR.MobileApp.Eventos.Models;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificadosView : ContentPage
    {
        /// <summary>
        /// Platform implementation resolved through DependencyService; its completion event is
        /// handled only while the page is visible.
        /// </summary>
        readonly IDownloader downloader;

        readonly CertificadosViewModel ViewModel;
		/// <summary>
		/// True makes the completion handler share CertificadoGeral.pdf, false makes it share
		/// CertificadoOficina.pdf.
		/// </summary>
		bool Evento { get; set; }
        /// <summary>
        /// Stays 0 until a load returns a non-null id.
        /// </summary>
        int idGeracaoParticipanteEvento { get; set; }

        public CertificadosView()
        {
            downloader = DependencyService.Get<IDownloader>();
            InitializeComponent();
            if (Device.RuntimePlatform == "Android")
            {
                StkNavigationCenter.Padding = new Thickness(0, 0, 45, 0);
            }
            // The same instance is the binding context and the object this page calls for data and
            // URLs.
            BindingContext = ViewModel = new CertificadosViewModel();
            ViewModel.IsBusy = true;
        }

        protected override async void OnAppearing()
        {
            // Subscribing on each appearance is balanced by the unsubscribe in OnDisappearing, so
            // the handler is attached at most once.
            downloader.OnFileDownloaded += OnFileDownloaded;
            base.OnAppearing();

            try
            {
                DadosMobileCertificado participanteCertificado = await ViewModel.GetDadosMobileCertificados(true);
                if (participanteCertificado != null)
                {
                    LabelnmEvento.Text = UsuarioServices.UsuarioApp.nmEvento;

                    // A null id is the "not available" case: red icon and text, and the operations
                    // stack is hidden.
                    if (participanteCertificado.idGeracaoParticipanteEvento == null)
                    {
                        IcoStatusEvento.Text = "times-square";
                        IcoStatusEvento.TextColor = Color.FromHex("b80b0b");
                        LabelStatusTextoEvento.Text = " Não Disponível !";
                        LabelStatusTextoEvento.TextColor = Color.FromHex("b80b0b");
                        StackOperacoesEvento.IsVisible = false;
                    }
                    else
                    {
                        // The id is known to be non-null here, so this is its actual value.
                        idGeracaoParticipanteEvento = participanteCertificado.idGeracaoParticipanteEvento.GetValueOrDefault();

                        IcoStatusEvento.Text = "check-square";
                        IcoStatusEvento.TextColor = Color.FromHex("1e9e00");
                        LabelStatusTextoEvento.Text = " Disponível !";
                        LabelStatusTextoEvento.TextColor = Color.FromHex("1e9e00");
                        StackOperacoesEvento.IsVisible = true;
                    }

                    // ItemsSource is assigned only for a non-empty list; otherwise whatever source
                    // it already had stays.
                    if ((participanteCertificado.lstOficinasCertificados != null) && (participanteCertificado.lstOficinasCertificados.Count() > 0))
                    {
                        CollectionOficinas.ItemsSource = participanteCertificado.lstOficinasCertificados;
                    }

                }

                ViewModel.IsBusy = false;
            }
            catch { }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            downloader.OnFileDownloaded -= OnFileDownloaded;
        }

        async void VisualizarCertificado_Clicked(object sender, EventArgs e)
        {
            // Opens the certificate page in "Visualizar" mode with the id stored at load, or 0 if
            // none was stored.
            await AppSettings.Navigator.PushAsync(new CertificadoView(idGeracaoParticipanteEvento, "Visualizar"));
        }

        async void OnFileDownloaded(object sender, GARVEDOR.MobileApp.Eventos.Interfaces.DownloadEventArgs e)
        {
            // An unsaved download shares nothing, but the flag is still reset below.
            if (e.FileSaved)
            {
                try
                {
                    if (Evento)
                    {
                        // The name must match the one given to DownloadFile for the event
                        // certificate so the saved file is found.
                        string fileName = $"{downloader.GetPathFile()}/{"CertificadoGeral.pdf"}";
                        await Xamarin.Essentials.Share.RequestAsync(new Xamarin.Essentials.ShareFileRequest
                        {
                            Title = this.Title,
                            File = new Xamarin.Essentials.ShareFile(fileName)
                        });
                    }
                    else
                    {
                        string fileName = $"{downloader.GetPathFile()}/{"CertificadoOficina.pdf"}";
                        await Xamarin.Essentials.Share.RequestAsync(new Xamarin.Essentials.ShareFileRequest
                        {
                            Title = this.Title,
                            File = new Xamarin.Essentials.ShareFile(fileName)
                        });
                    }
                }
                catch { }
            }
            // Reset after every download, saved or not and shared or not, so the next one counts
            // as a workshop file unless the event button sets the flag again.
            Evento = false;
        }


        async void DownloadCertificado_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Set before the request because the completion handler may run only after
                // DownloadFile returns and reads the flag then.
                Evento = true;
                var strUrl = await ViewModel.GetUrlCertificado(false, idGeracaoParticipanteEvento);
                // A null or empty URL means no download starts and no share sheet appears; Evento
                // goes back to false.
                if ((strUrl != null) && (strUrl != ""))
                {
                    downloader.DownloadFile(strUrl, "CertificadoGeral.pdf");
                }
                else
                {
                    Evento = false;
                }
            }
            catch
            {
                Evento = false;
            }
        }


        void CollectionOficinas_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clears the selection right away; the null assignment raises this handler again,
            // which just sets null once more.
            CollectionOficinas.SelectedItem = null;
        }
    }
}
