/*
 * Handles two camera tasks: taking a photo through the Media plugin and reading a QR code through
 * the ZXing scanner. Neither method keeps state, so each call initializes or creates what it
 * needs.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Threading.Tasks;
using ZXing.Mobile;
using ZXing;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    public class CameraServices
    {
        public async Task<MediaFile> TirarFoto()
        {
            // Cria a dependencia de fotos
            await CrossMedia.Current.Initialize();

            // Verifica se existe camera disponível
            if (!CrossMedia.Current.IsTakePhotoSupported || !CrossMedia.Current.IsCameraAvailable)
            {
                // When there is no usable camera, the user is told so and the caller gets null
                // instead of a MediaFile.
                await DialogServices.MostrarMensagem("", "Nenhuma câmera detectada.");
                return null;
            }

            // Abre a camera
            return await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                SaveToAlbum = true,
                Directory = "ExpertINP",
                CompressionQuality = 30
            });
        }

        public async Task<string> LerQRCode()
        {
            var scanner = new MobileBarcodeScanner();

            scanner.FlashButtonText = "Ligar Flash";
            scanner.CancelButtonText = "Cancelar";
            
            var result = await scanner.Scan();
            if (result != null)
            {
                return result.Text;
            }
            // A null scan result becomes an empty string, so callers should test for empty text
            // rather than null.
            return "";
        }
    }
}
