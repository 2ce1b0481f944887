/*
 * Fetches the URL string of one generated certificate through ICertificadosService and returns
 * null on any exception. The constructor first requests the "armazenamento" permission, then
 * resolves the service and sets the page title.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Services;
using System.Threading.Tasks;
using Xamarin.Forms;
using static Xamarin.Essentials.Permissions;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    public class CertificadoViewModel : BaseViewModel
    {
        private readonly ICertificadosService CertificadosService;

        public CertificadoViewModel()
        {
            PermissaoServices perResources = new PermissaoServices();
            perResources.PedirPermissao("armazenamento");
            CertificadosService = DependencyService.Get<ICertificadosService>();
            IsTitle = "Certificado";
        }

        /// <summary>
        /// With Inicializou true, IsBusy is set and stays true after the call. With false, a busy
        /// view model returns null at once; otherwise IsBusy is not set during the call but is
        /// cleared afterwards.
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
