/*
 * Connects the platform IDownloader from the DependencyService to user feedback. The constructor
 * subscribes to its download event, and each finished download shows a success or error alert.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using System;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    public class DownloadServices
    {
        public DownloadServices()
        {
            Downloader = DependencyService.Get<IDownloader>();
            Downloader.OnFileDownloaded += OnFileDownloaded;
        }

        public IDownloader Downloader { get; set; }

        /// <summary>
        /// This is async void because it is an event handler, so the downloader never awaits the
        /// alert.
        /// </summary>
        async void OnFileDownloaded(object sender, DownloadEventArgs e)
        {
            if (e.FileSaved)
            {
                // Only the wording changes by platform: Android names the Downloads folder and
                // every other platform names Documents.
                if (Device.RuntimePlatform == "Android")
                {
                    await DialogServices.MostrarMensagem("", "Arquivo Salvo Na Pasta Downloads do Seu Dispositivo Com Sucesso!");
                }
                else
                {
                    await DialogServices.MostrarMensagem("", "Arquivo Salvo Na Pasta Documentos do Seu Dispositivo Com Sucesso!");
                }

            }
            else
            {
                await DialogServices.MostrarMensagem("", "Erro ao Salvar Arquivo!");
            }
        }
    }
}
