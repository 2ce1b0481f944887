/*
 * Confirms attendance at an event by scanning participants' QR codes. The constructor builds a
 * QR-only scanner and binds a new view model. Each scan result is passed to the view model, and a
 * confirmed participant's name and passport are shown for four seconds. The first appearance loads
 * the events into a picker. Choosing an event loads its vouchers, and choosing a voucher stores
 * its id and type on the view model. Orientation is unlocked while the page is shown and locked to
 * portrait when it is hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Models.Consultor;
using GARVEDOR.MobileApp.Eventos.ViewModels.Consultor;
using GARVEDOR.MobileApp.Eventos.Views.Consultor;
using Stormlion.PhotoBrowser;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Net.Http;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using ZXing.Mobile;

namespace GARVEDOR.MobileApp.Eventos.Views.Consultor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConfirmarPresencaOficinaView : ContentPage
	{
        /// <summary>
        /// Binding context for the page; the picker handlers write the chosen event and voucher ids
        /// into it.
        /// </summary>
        public ConfirmarPresencaOficinaViewModel ViewModel { get; set; }
        ZXing.Net.Mobile.Forms.ZXingScannerView zxing;

		public ConfirmarPresencaOficinaView()
		{
			InitializeComponent();

			this.BindingContext = ViewModel = new ConfirmarPresencaOficinaViewModel();

            if (Device.RuntimePlatform == Device.Android)
            {
                // Only on Android does the navigation stack get 45 units of right padding.
                StkNavigationCenter.Padding = new Thickness(0, 0, 45, 0);
            }

            // Only QR codes are decoded, using the rear camera, with TryHarder spending extra
            // effort on each frame.
            var options = new MobileBarcodeScanningOptions()
            {
                AutoRotate = false,
                UseFrontCameraIfAvailable = false,
                TryHarder = true,
                PossibleFormats = new List<ZXing.BarcodeFormat>
                {
                    ZXing.BarcodeFormat.QR_CODE
                }
            };

            zxing = new ZXing.Net.Mobile.Forms.ZXingScannerView
            {
                Options = options
            };

            // Work is moved to the main thread because it updates labels. Analysis is switched off
            // before awaiting, so frames arriving during the check are not processed.
            zxing.OnScanResult += (result) =>

                Device.BeginInvokeOnMainThread(async () => {
                    zxing.IsAnalyzing = false;
                    if (await ViewModel.ActionEscanearParticipante(result.Text))
                    {
                        lblParticipante.Text = $"Participante Confirmado: {ViewModel.IsParticipante.nmParticipante}";
                        lblPassaporte.Text = $"Passaporte: {result.Text}";

                        // The callback returns false, so it runs once: after four seconds the
                        // labels are blanked with a single space and analysis resumes. A failed
                        // check resumes analysis at once.
                        Device.StartTimer(TimeSpan.FromSeconds(4), () =>
                        {
                            lblParticipante.Text = " ";
                            lblPassaporte.Text = " ";
                            zxing.IsAnalyzing = true;
                            return false;
                        });
                    }
                    else
                    {
                        zxing.IsAnalyzing = true;
                    }
                });

            stckQr.Children.Add(zxing);

			// Undefined leaves rotation free while this page is shown; OnDisappearing locks it
			// back to portrait.
			CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Undefined);
			// IsBusy marks that events have not yet been loaded, so only the first OnAppearing
			// loads them; later appearances only restart scanning.
			ViewModel.IsBusy = true;
		}
		
		protected async override void OnAppearing()
		{
			base.OnAppearing();

            if (ViewModel.IsBusy)
            {
				zxing.IsScanning = true;

                try
                {
					PickerEventos.Items.Clear();
					foreach (var item in await ViewModel.GetEventosAsync(true))
					{
						PickerEventos.Items.Add(item.nmEvento);
					}
					// Selecting index 0 raises PickerEventos_SelectedIndexChanged, which loads
					// that event's vouchers.
					PickerEventos.SelectedIndex = 0;

					ViewModel.IsBusy = false;
				}
                catch
                {
					// If loading throws, the page is popped; the finally block still clears
					// IsBusy.
					await AppSettings.Navigator.Navigation.PopAsync();
                }
                finally
                {
					ViewModel.IsBusy = false;
                }
            }
            else
            {
				zxing.IsScanning = true;
            }

		}
		
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Scanning stops while the page is hidden; OnAppearing turns it on again.
			zxing.IsScanning = false;
			CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
		}

        async void PickerEventos_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
			try
			{
				// Clearing the items raises PickerVouchers_SelectedIndexChanged with an empty
				// list, which resets the voucher state.
				PickerVouchers.Items.Clear();
				// The event is matched by its display name and the first match wins, so two events
				// with the same name resolve to the first one's id.
				ViewModel.IsIdEvento = ViewModel.IsEventos.Where(x => x.nmEvento == PickerEventos.SelectedItem.ToString()).ToList().FirstOrDefault().idEvento;
				foreach (var item in await ViewModel.GetVouchersEventoAsync(ViewModel.IsIdEvento))
				{
					PickerVouchers.Items.Add(item.dsTituloVoucher);
				}

				PickerVouchers.SelectedIndex = 0;
			}
			catch
			{
				
			}
		}

        void PickerVouchers_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
			try
			{
				// With no vouchers, the id becomes 0, the type an empty string, and the date and
				// time labels are blanked.
				if (PickerVouchers.Items.Count > 0)
				{
					// Each field is looked up again by voucher title, using the first voucher with
					// that title.
					ViewModel.IsIdVoucher = ViewModel.IsVouchers.Where(x => x.dsTituloVoucher == PickerVouchers.SelectedItem.ToString()).ToList().FirstOrDefault().id;
					ViewModel.IsTpVoucher = ViewModel.IsVouchers.Where(x => x.dsTituloVoucher == PickerVouchers.SelectedItem.ToString()).ToList().FirstOrDefault().tpVoucher;
					dtVoucher.Text = "Data Voucher: " + ViewModel.IsVouchers.Where(x => x.dsTituloVoucher == PickerVouchers.SelectedItem.ToString()).ToList().FirstOrDefault().dtVoucher;
					hrVoucher.Text = "Hora Voucher: " + ViewModel.IsVouchers.Where(x => x.dsTituloVoucher == PickerVouchers.SelectedItem.ToString()).ToList().FirstOrDefault().hrVoucher;
				}
				else
				{
					ViewModel.IsIdVoucher = 0;
					ViewModel.IsTpVoucher = "";
					dtVoucher.Text = " ";
					hrVoucher.Text = " ";
				}
			}
			catch 
			{
				
			}
			
		}

		/// <summary>
		/// Follows the same steps as the scan handler built in the constructor: pause analysis,
		/// confirm, show the result for four seconds, then resume.
		/// </summary>
		void te(ZXing.Result result)
		{
            Device.BeginInvokeOnMainThread(async () => {
                zxing.IsAnalyzing = false;
                if (await ViewModel.ActionEscanearParticipante(result.Text))
                {
                    lblParticipante.Text = $"Participante Confirmado: {ViewModel.IsParticipante.nmParticipante}";
                    lblPassaporte.Text = $"Passaporte: {result.Text}";

                    Device.StartTimer(TimeSpan.FromSeconds(4), () =>
                    {
                        lblParticipante.Text = " ";
                        lblPassaporte.Text = " ";
                        zxing.IsAnalyzing = true;
                        return false;
                    });
                }
                else
                {
                    zxing.IsAnalyzing = true;
                }
            });

		}
	}
}
