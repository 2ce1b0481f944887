/*
 * Loads the certificate data for the event in UsuarioApp.idEventoSelecionado and the URL string of
 * a single certificate, both through ICertificadosService. Both methods follow one busy rule keyed
 * on Inicializou and turn any exception into null. A null result therefore means the view model
 * was busy, the call failed, or the service returned null.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using static GARVEDOR.MobileApp.Eventos.Services.UsuarioServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    [Preserve(AllMembers = true)]
    public class CertificadosViewModel : BaseViewModel
    {
        private readonly ICertificadosService CertificadosService;

        public CertificadosViewModel()
        {
            CertificadosService = DependencyService.Get<ICertificadosService>();
            IsTitle = "Certificados";
        }

        /// <summary>
        /// With Inicializou false, a busy view model returns null, and IsBusy is cleared at the end
        /// although this call never set it. With true, IsBusy is set and stays true after the call.
        /// </summary>
        public async Task<DadosMobileCertificado> GetDadosMobileCertificados(bool Inicializou)
        {
            if (!Inicializou)
            {
                if (IsBusy)
                    return null;
            }
            else
            {
                IsBusy = true;
            }
            try
            {
                return await CertificadosService.GetCertificadosEvento(UsuarioApp.idEventoSelecionado);
            }
            catch
            {
                
                return null;
            }
            finally
            {
                if (!Inicializou)
                {
                    IsBusy = false;
                }
                    
            }
        }

        /// <summary>
        /// Same busy rule and null-on-error result as GetDadosMobileCertificados, applied to one
        /// certificate id.
        /// </summary>
        public async Task<string> GetUrlCertificado(bool Inicializou, int p_idGeracaoParticipante)
        {
            if (!Inicializou)
            {
                if (IsBusy)
                    return null;
            }
            else
            {
                IsBusy = true;
            }
            try
            {
                return await CertificadosService.GetUrlCertificado(p_idGeracaoParticipante);
            }
            catch
            {
                return null;
            }
            finally
            {
                if (!Inicializou)
                {
                    IsBusy = false;
                }
            }
        }
    }
}
