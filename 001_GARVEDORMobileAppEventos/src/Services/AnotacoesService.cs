/*
 * Fetches and posts the notes of a study material by building routes on AppSettings.WebApiUrl and
 * passing them to the IRequestService resolved from the Xamarin.Forms DependencyService. Both
 * calls use the authenticated request methods and return the deserialized server reply unchanged.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    public class AnotacoesService : IAnotacoesService
    {
        private readonly IRequestService RequestService;

        public AnotacoesService()
        {
            // Resolved once per instance, so IRequestService must already be registered with the
            // DependencyService when this service is constructed.
            RequestService = DependencyService.Get<IRequestService>();
        }

        /// <summary>
        /// Reading notes uses the /GARVEDOR route prefix while posting uses /Np, so the two calls
        /// go to different prefixes.
        /// </summary>
        public async Task<List<AnotacaoMaterial>> GetAnotacoesAsync(int idMaterial)
        {
            var url = $"{AppSettings.WebApiUrl}/GARVEDOR/Eventos/Api/Materiais/GetAnotacoes/{idMaterial}";
            var list = await RequestService.GetAsyncSecure<List<AnotacaoMaterial>>(url);
            return list;
        }

        public async Task<AnotacaoMaterial> PostAnotacaoAsync(AnotacaoMaterial Anotacao)
        {
            var url = $"{AppSettings.WebApiUrl}/Np/Eventos/Api/Materiais/PostAnotacao";
            var comm = await RequestService.PostAsyncSecure<AnotacaoMaterial>(url, Anotacao);
            return comm;
        }
    }
}
