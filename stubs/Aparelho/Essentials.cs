// Stand-in for the device part of Xamarin.Essentials (the served package's netstandard build
// throws for these): network state, permissions, share sheet, clipboard and link launcher of the
// phone in Stubs.Aparelho.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Stubs;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Connectivity
    {
        /// <summary>
        /// Only Internet or None, from Aparelho.Online; the library can also report Local or
        /// ConstrainedInternet.
        /// </summary>
        public static NetworkAccess NetworkAccess => Aparelho.Online ? NetworkAccess.Internet : NetworkAccess.None;
    }

    /// <summary>The phone grants what the app asks for; a permission not asked yet is Unknown.</summary>
    public static class Permissions
    {
        static readonly Dictionary<Type, PermissionStatus> concedidas = new Dictionary<Type, PermissionStatus>();

        public abstract class BasePermission { }
        public class StorageRead : BasePermission { }
        public class StorageWrite : BasePermission { }
        public class Camera : BasePermission { }
        public class Phone : BasePermission { }
        public class ContactsRead : BasePermission { }
        public class ContactsWrite : BasePermission { }

        public static Task<PermissionStatus> CheckStatusAsync<T>() where T : BasePermission, new()
        {
            lock (concedidas)
                return Task.FromResult(concedidas.TryGetValue(typeof(T), out var estado) ? estado : PermissionStatus.Unknown);
        }

        /// <summary>
        /// Grants without asking and always returns Granted, whereas Xamarin.Essentials shows the
        /// system prompt and may return Denied.
        /// </summary>
        public static Task<PermissionStatus> RequestAsync<T>() where T : BasePermission, new()
        {
            lock (concedidas)
                concedidas[typeof(T)] = PermissionStatus.Granted;
            return Task.FromResult(PermissionStatus.Granted);
        }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareFileRequest request)
        {
            if (!System.IO.File.Exists(request.File.FullPath))
                throw new System.IO.FileNotFoundException(request.File.FullPath);
            Aparelho.Mostrar("compartilhar", $"{request.Title}: {request.File.FullPath}");
            return Task.CompletedTask;
        }
    }

    public static class Clipboard
    {
        public static Task SetTextAsync(string text)
        {
            Aparelho.Mostrar("copiado", text);
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        /// <summary>
        /// True for any absolute URI, whereas Xamarin.Essentials asks whether an installed app can
        /// open it.
        /// </summary>
        public static Task<bool> CanOpenAsync(string uri) => Task.FromResult(Uri.TryCreate(uri, UriKind.Absolute, out _));

        public static Task OpenAsync(string uri)
        {
            Aparelho.Mostrar("abrir", uri);
            return Task.CompletedTask;
        }
    }
}
