using System;

namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    public class DownloadEventArgs : EventArgs
    {
        public bool FileSaved;

        /// <summary>
        /// Tells handlers whether the downloaded file was saved.
        /// </summary>
        public DownloadEventArgs(bool fileSaved)
        {
            FileSaved = fileSaved;
        }
    }
}
