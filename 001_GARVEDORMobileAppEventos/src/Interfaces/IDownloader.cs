using System;

namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    /// <summary>
    /// Interface nativa para efetuar download de arquivos
    /// </summary>
    public interface IDownloader
    {
        string GetPathFile();
        void DownloadFile(string url, string folder);
        event EventHandler<DownloadEventArgs> OnFileDownloaded;
    }
}
