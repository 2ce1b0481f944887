/*
 * Asks for camera and storage read and write permissions through Xamarin.Essentials, then opens
 * the gallery picker from Plugin.Media and returns the chosen MediaFile. Each permission is first
 * checked and requested unconditionally. It is then checked again and requested a second time only
 * if it is still not granted. The gallery opens only when all three final statuses are Granted.
 * Any other outcome, or a device that cannot pick photos, returns null to the caller.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
namespace GARVEDOR.MobileApp.Eventos.Services
{
    [Preserve(AllMembers = true)]
    public class ArchiveUploadServices
    {
        public string Erro { get; set; }
        public async Task<MediaFile> EfetuarUploadFoto()
        {
            await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.Camera>();
            await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Camera>();

            await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageRead>();
            await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageWrite>();
            await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageRead>();
            await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageWrite>();

           
            // The statuses captured from here on decide the result below, and a second request is
            // made only when a check is not Granted.
            var PermissaoCamera =await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.Camera>();
            if(PermissaoCamera!=Xamarin.Essentials.PermissionStatus.Granted)
            {
                PermissaoCamera= await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Camera>();
            }

            var PermissaoArmazenamento = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageRead>();
            if (PermissaoArmazenamento != Xamarin.Essentials.PermissionStatus.Granted)
            {
                PermissaoArmazenamento = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageRead>();
            }

            var PermiisSaoEscrita = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageWrite>();
            if (PermiisSaoEscrita != Xamarin.Essentials.PermissionStatus.Granted)
            {
                PermiisSaoEscrita = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageWrite>();
            }

            //Se o usário concedeu permissão

            if (PermissaoCamera==Xamarin.Essentials.PermissionStatus.Granted&& PermissaoArmazenamento == Xamarin.Essentials.PermissionStatus.Granted && PermiisSaoEscrita == Xamarin.Essentials.PermissionStatus.Granted)
            {
                // CrossMedia is initialized before its IsPickPhotoSupported flag is read or the
                // picker is opened.
                await Plugin.Media.CrossMedia.Current.Initialize();
                // When picking is unsupported the message is shown and nothing is picked.
                if (!Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
                {
                    await Eventos.Services.DialogServices.MostrarMensagem("Aviso", "Galeria de fotos não suportada.");
                    return null;
                }
                // This opens the gallery picker, not the camera, even though the camera permission
                // is required above.
                return await Plugin.Media.CrossMedia.Current.PickPhotoAsync();

            }

            // This is reached when any of the three permissions ended up not granted, and the
            // caller gets null without any message.
            return null;
        }

      
    }
}
