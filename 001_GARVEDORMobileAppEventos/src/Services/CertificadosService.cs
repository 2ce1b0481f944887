/*
 * Queries the certificate routes through the authenticated methods of the IRequestService from the
 * DependencyService. One call gets the certificate data of an event, and the other gets the URL
 * string for a chosen participant generation.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    public class CertificadosService : ICertificadosService
    {
        private readonly IRequestService RequestService;

        public CertificadosService()
        {
            RequestService = DependencyService.Get<IRequestService>();
        }

        public async Task<DadosMobileCertificado> GetCertificadosEvento(int idEvento)
        {
            var url = $"{AppSettings.WebApiUrl}/GARVEDOR/Eventos/Api/Certificados/GetCertificadosEvento/{idEvento}";
            var list = await RequestService.GetAsyncSecure<DadosMobileCertificado>(url);
            return list;
        }

        /// <summary>
        /// The id is the last path segment, and the reply is deserialized straight into a string.
        /// </summary>
        public async Task<string> GetUrlCertificado(int p_idGeracaoParticipante)
        {
            var url = $"{AppSettings.WebApiUrl}/GARVEDOR/Eventos/Api/Certificados/GetUrlCertificado/{p_idGeracaoParticipante}";
            var list = await RequestService.GetAsyncSecure<string>(url);
            return list;
        }
    }
}
