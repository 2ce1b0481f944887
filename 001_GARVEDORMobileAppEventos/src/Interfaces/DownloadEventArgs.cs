/*
 * Event data saying whether a download's file was saved; the constructor leaves FilePath unset.
 */
using System;

namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    public class DownloadEventArgs : EventArgs
    {
        public Object FilePath;
        public bool FileSaved;

        public DownloadEventArgs(bool fileSaved)
        {
            FileSaved = fileSaved;
        }
    }
}
