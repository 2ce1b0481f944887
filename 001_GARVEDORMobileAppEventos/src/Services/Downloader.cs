using GARVEDOR.MobileApp.Eventos.Interfaces;
using System;
using System.IO;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    /// <summary>
    /// Downloads a file into the Downloads folder of the app's own data, then raises
    /// OnFileDownloaded on the main thread with the saved path, or with FileSaved false when the
    /// download or the save failed.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Downloader : IDownloader
    {
        static readonly HttpClient client = new HttpClient();

        public event EventHandler<DownloadEventArgs> OnFileDownloaded;

        public string GetPathFile()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Downloads");
        }

        /// <summary>
        /// folder is the name the file is saved under, inside GetPathFile().
        /// </summary>
        public async void DownloadFile(string url, string folder)
        {
            DownloadEventArgs resultado;
            try
            {
                var bytes = await client.GetByteArrayAsync(url);
                Directory.CreateDirectory(GetPathFile());
                var arquivo = Path.Combine(GetPathFile(), folder);
                File.WriteAllBytes(arquivo, bytes);
                resultado = new DownloadEventArgs(true) { FilePath = arquivo };
            }
            catch
            {
                resultado = new DownloadEventArgs(false);
            }
            Device.BeginInvokeOnMainThread(() => OnFileDownloaded?.Invoke(this, resultado));
        }
    }
}
