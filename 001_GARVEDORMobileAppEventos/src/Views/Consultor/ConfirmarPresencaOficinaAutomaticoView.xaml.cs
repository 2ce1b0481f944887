/*
 * Scans QR codes with the camera and passes each code's text to the page's view model. The
 * constructor builds a QR-only scanner, adds it to the layout, unlocks orientation and sets IsBusy
 * so the first OnAppearing starts scanning. OnDisappearing stops scanning and locks portrait. The
 * scan handler pauses analysis while the view model handles a code. It resumes analysis at once on
 * a false result, or after one second on success.
 */
using Newtonsoft.Json.Linq;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.ViewModels.Consultor;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

using System;
using Lottie.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using FFImageLoading.Forms;

using System.Collections.Generic;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;


namespace GARVEDOR.MobileApp.Eventos.Views.Consultor
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmarPresencaOficinaAutomaticoView : ContentPage
    {
        ZXingScannerView zxing;
        public ConfirmarPresencaOficinaAutomaticoViewModel ViewModel { get; set; }
        public ConfirmarPresencaOficinaAutomaticoView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new ConfirmarPresencaOficinaAutomaticoViewModel();

            // On Android the navigation stack gets 45 units of right padding.
            if (Device.RuntimePlatform == "Android")
                StkNavigationCenter.Padding = new Thickness(0, 0, 45, 0);

            var options = new MobileBarcodeScanningOptions
            {
                AutoRotate = false,
                UseFrontCameraIfAvailable = false,
                TryHarder = true,
                PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.QR_CODE }
            };
            zxing = new ZXingScannerView()
            {
                Options = options
            };

            // The handler is attached once, so every decoded QR code for the life of the page goes
            // through sr.
            zxing.OnScanResult += sr;

            stckQr.Children.Add(zxing);

            // Orientation stays unlocked while the page is open; OnDisappearing locks it back to
            // portrait.
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Undefined);

            // IsBusy marks the first appearance; OnAppearing starts scanning and clears the flag.
            ViewModel.IsBusy = true;
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (ViewModel.IsBusy == true)
            {
                zxing.IsScanning = true;
                try
                {
                    ViewModel.IsBusy = false;
                }
                catch
                {
                    await AppSettings.Navigator.Navigation.PopAsync();
                }
                finally
                {
                    ViewModel.IsBusy = false;
                }
            }
            else zxing.IsScanning = true;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Scanning stops while the page is hidden; OnAppearing turns it on again.
            zxing.IsScanning = false;
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
        }

        void sr(Result result)
        {
            // The scanner raises results outside the UI thread, so the handling is moved onto the
            // main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Analysis pauses so that another decode cannot start a second voucher call while
                // this one is awaited.
                zxing.IsAnalyzing = false;

                if (await ViewModel.ActionEscanearVoucher(result.Text))
                {
                    // The callback returns false, so the timer fires once: one second after
                    // success it resets the title and resumes analysis.
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        ViewModel.IsTitle = "Aguardando...";

                        zxing.IsAnalyzing = true;
                        return false;
                    });
                }
                else zxing.IsAnalyzing = true;
            });
        }
    }
}
