/*
 * Shows the user's passport as a QR code. The constructor marks the view model busy and puts an
 * empty container at the top of the main stack. Each time the page appears it fetches the passport
 * data and, the first time a code is present, adds a QR image sized for the platform to that
 * container. Errors clear the busy state and show a connection dialog.
 */
using GARVEDOR.MobileApp.Eventos.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PassaporteView : ContentPage
    {
        readonly PassaporteViewModel ViewModel;

        /// <summary>
        /// Set once the QR image is added, so later appearances do not add a second image.
        /// </summary>
        bool CarregouQrCode { get; set; }
        StackLayout StackQRCode { get; set; } = new StackLayout();
        public PassaporteView()
        {
            InitializeComponent();

            BindingContext = ViewModel = new PassaporteViewModel();
            // Stays busy until OnAppearing finishes the fetch, in either the success or the catch
            // path.
            ViewModel.IsBusy = true;

            if (Device.RuntimePlatform == Device.Android)
            {
                StkNavigationCenter.Padding = new Thickness(0, 0, 40, 0);
            }

            // Index 0 places the QR container above the XAML content; it stays empty until a code
            // arrives.
            StackPrincipal.Children.Insert(0, StackQRCode);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // Refetched on every appearance, but an image already drawn keeps the code it was
                // built with.
                ViewModel.IsUsuario = await ViewModel.GetPassaporteUsuarioAsync();
                // A null code draws nothing and leaves the flag false, so the next appearance
                // tries again.
                if (ViewModel.IsUsuario.cdPassaport != null && !CarregouQrCode)
                {
                    ZXingBarcodeImageView barcode = new ZXingBarcodeImageView
                    {
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        AutomationId = "zxingBarcodeImageView",
                    };

                    barcode.BarcodeFormat = ZXing.BarcodeFormat.QR_CODE;
                    barcode.BarcodeValue = ViewModel.IsUsuario.cdPassaport;

                    if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.macOS)
                    {
                        barcode.WidthRequest = 300;
                        barcode.HeightRequest = 300;
                        barcode.BarcodeOptions.Width = 300;
                        barcode.BarcodeOptions.Height = 300;
                        barcode.Margin = 0;
                    }
                    else if (Device.RuntimePlatform == Device.Android)
                    {
                        barcode.WidthRequest = 250;
                        barcode.HeightRequest = 250;
                        // BarcodeOptions sets the pixel size of the generated bitmap, while
                        // WidthRequest sets layout size, so here a 400-pixel image fills a
                        // 250-unit box.
                        barcode.BarcodeOptions.Width = 400;
                        barcode.BarcodeOptions.Height = 400;
                        barcode.Margin = 0;
                    }

                    StackQRCode.Children.Add(barcode);

                    CarregouQrCode = true;
                }

                ViewModel.IsBusy = false;
            }
            catch
            {
                // A failed fetch stops the loading animation and tells the user.
                ViewModel.IsBusy = false;
                await Services.DialogServices.MostrarErroConexao();
            }
        }

    }
}
