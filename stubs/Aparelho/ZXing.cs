// Stand-in for ZXing.Net.Mobile and ZXing.Net.Mobile.Forms: the camera scanner (its result is
// the text the person says the camera sees) and the barcode image view. Results and formats are
// the real ZXing.Net types.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Stubs;
using Xamarin.Forms;
using ZXing.Common;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public bool? AutoRotate { get; set; }
        public bool? UseFrontCameraIfAvailable { get; set; }
        public bool? TryHarder { get; set; }
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }

    public class MobileBarcodeScanner
    {
        public string FlashButtonText { get; set; }
        public string CancelButtonText { get; set; }

        /// <summary>The camera screen: the person shows a QR code (its text) or cancels (nothing).</summary>
        public async Task<Result> Scan()
        {
            var texto = await Aparelho.Perguntar($"câmera: texto do QR code ({CancelButtonText} = vazio)");
            return string.IsNullOrEmpty(texto) ? null : new Result(texto, null, null, BarcodeFormat.QR_CODE);
        }
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerView : View
    {
        public ZXing.Mobile.MobileBarcodeScanningOptions Options { get; set; }
        public bool IsScanning { get; set; }
        public bool IsAnalyzing { get; set; } = true;

        public event ScanResultDelegate OnScanResult;

        /// <summary>The camera sees a QR code: it is reported while scanning and analysing.</summary>
        public void SendScanResult(string texto)
        {
            if (IsScanning && IsAnalyzing)
                OnScanResult?.Invoke(new Result(texto, null, null, BarcodeFormat.QR_CODE));
        }
    }

    public class ZXingBarcodeImageView : Image
    {
        public BarcodeFormat BarcodeFormat { get; set; }
        public string BarcodeValue { get; set; }
        public EncodingOptions BarcodeOptions { get; set; } = new EncodingOptions();
    }
}
