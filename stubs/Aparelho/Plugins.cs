// Stand-ins for the device plugins the app calls: Plugin.Media (camera and gallery),
// Plugin.DeviceOrientation, Plugin.DeviceInfo, Com.OneSignal (push registration),
// Stormlion.PhotoBrowser and Acr.UserDialogs (toasts), on the phone in Stubs.Aparelho.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Com.OneSignal.Abstractions;
using Plugin.DeviceOrientation.Abstractions;
using Plugin.Media.Abstractions;
using Stubs;

namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
        public bool SaveToAlbum { get; set; }
        public string Directory { get; set; }
        public int CompressionQuality { get; set; } = 100;
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path) => Path = path;

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        public void Dispose() { }
    }
}

namespace Plugin.Media
{
    /// <summary>The camera and the gallery hand over a file the person names; none means cancelled.</summary>
    public class CrossMedia
    {
        public static CrossMedia Current { get; } = new CrossMedia();

        /// <summary>
        /// Fixed at true, whereas Plugin.Media reports whether the device has a camera.
        /// </summary>
        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        public Task<bool> Initialize() => Task.FromResult(true);

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Arquivo("câmera: arquivo da foto tirada");

        public Task<MediaFile> PickPhotoAsync() => Arquivo("galeria: arquivo da foto escolhida");

        static async Task<MediaFile> Arquivo(string pergunta)
        {
            var caminho = await Aparelho.Perguntar(pergunta);
            if (string.IsNullOrWhiteSpace(caminho))
                return null;
            if (!File.Exists(caminho))
                throw new FileNotFoundException(caminho);
            return new MediaFile(Path.GetFullPath(caminho));
        }
    }
}

namespace Plugin.DeviceOrientation.Abstractions
{
    public enum DeviceOrientations { Undefined, Landscape, Portrait, LandscapeFlipped, PortraitFlipped }
}

namespace Plugin.DeviceOrientation
{
    public class CrossDeviceOrientation
    {
        public static CrossDeviceOrientation Current { get; } = new CrossDeviceOrientation();

        /// <summary>A console screen has no orientation to lock.</summary>
        public void LockOrientation(DeviceOrientations orientation) { }
    }
}

namespace Plugin.DeviceInfo
{
    public class CrossDeviceInfo
    {
        public static CrossDeviceInfo Current { get; } = new CrossDeviceInfo();

        public string Id => Aparelho.IdInstalacao;
    }
}

namespace Com.OneSignal.Abstractions
{
    public delegate void IdsAvailableCallback(string playerID, string pushToken);
}

namespace Com.OneSignal
{
    /// <summary>Push registration: this install's player id is made from its install id.</summary>
    public class OneSignal
    {
        public static OneSignal Current { get; } = new OneSignal();

        bool registrado;

        public class Builder
        {
            public void EndInit() { }
        }

        /// <summary>
        /// The app id is ignored and EndInit does nothing, whereas the OneSignal SDK initialises
        /// with that id.
        /// </summary>
        public Builder StartInit(string appId) => new Builder();

        public void RegisterForPushNotifications() => registrado = true;

        public void IdsAvailable(IdsAvailableCallback callback)
        {
            if (registrado)
                callback("player-" + Aparelho.IdInstalacao, "push-" + Aparelho.IdInstalacao);
        }
    }
}

namespace Stormlion.PhotoBrowser
{
    public class Photo
    {
        public string URL { get; set; }
        public string Title { get; set; }
    }

    public class PhotoBrowser
    {
        public List<Photo> Photos { get; set; } = new List<Photo>();

        public Action<int> ActionButtonPressed { get; set; }

        /// <summary>
        /// Only lists each photo through Aparelho.Mostrar and never calls ActionButtonPressed,
        /// whereas the library opens a viewer that calls it when its action button is pressed.
        /// </summary>
        public void Show()
        {
            foreach (var foto in Photos)
                Aparelho.Mostrar("foto", $"{foto.URL} {foto.Title}");
        }
    }
}

namespace Acr.UserDialogs
{
    public enum ToastPosition { Top, Bottom }

    public class ToastConfig
    {
        public ToastConfig(string message) => Message = message;

        public string Message { get; }
        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(2.5);
        public ToastPosition Position { get; set; } = ToastPosition.Bottom;
        /// <summary>The console shows no colours.</summary>
        public ToastConfig SetBackgroundColor(System.Drawing.Color color) => this;
    }

    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        /// <summary>
        /// Returns null, whereas Acr.UserDialogs returns a disposable that dismisses the toast.
        /// </summary>
        public IDisposable Toast(ToastConfig config)
        {
            Aparelho.Mostrar("toast", config.Message);
            return null;
        }
    }
}
