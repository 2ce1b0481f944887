using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.ViewModels.Consultor
{
    /// <summary>
    /// The view model for confirming workshop attendance from a scanned voucher; the title shows
    /// the state.
    /// </summary>
    public class ConfirmarPresencaOficinaAutomaticoViewModel : BaseViewModel
    {
        //instancia a api
        readonly IConsultorService ConsultorService;

        public ConfirmarPresencaOficinaAutomaticoViewModel()
        {
            ConsultorService = DependencyService.Get<IConsultorService>();
            IsTitle = "Aguardando...";
        }

        //cmd escaneia voucher
        public async Task<bool> ActionEscanearVoucher(string QrVoucher)
        {
            // A scan that arrives while another is confirmed is skipped here, before the finally
            // below could clear the running one's IsBusy.
            if (IsBusy)
            {
                return true;
            }
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;


                    if (QrVoucher != "")
                    {
                        if (await ConsultorService.PostConfirmarPresencaParticipanteAutomaticoAsync(QrVoucher))
                        {
                            // The title changes to OK only when the service accepts the voucher.
                            IsTitle = "OK";
                        }
                        else { IsBusy = false; return false; }
                    }
                }

                return true;

            }
            catch
            {
                IsBusy = false;
                return false;
            }
            finally
            {
                // Runs on every path of a scan that was not skipped, so IsBusy is false after it.
                IsBusy = false;
            }
        }
    }
}
