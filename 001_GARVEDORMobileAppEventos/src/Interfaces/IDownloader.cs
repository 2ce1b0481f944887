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

    /// <summary>
    /// FilePath is typed Object, so handlers must cast it, and they should check FileSaved before
    /// using it.
    /// </summary>
    public class DownloadEventArgs : EventArgs
    {
        public Object FilePath;
        public bool FileSaved;
    }
}
