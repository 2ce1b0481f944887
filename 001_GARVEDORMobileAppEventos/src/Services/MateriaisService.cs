/*
 * Lists DadosMobilePalestras for an event and DadosMobileMateriais for a palestra or an oficina,
 * and fetches the address of one material. Each method puts its id into a
 * /GARVEDOR/Eventos/Api/Materiais route and calls the authenticated GetAsyncSecure of the
 * IRequestService from the DependencyService.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    public class MateriaisService : IMateriaisService
    {
        private readonly IRequestService RequestService;

        public MateriaisService()
        {
            RequestService = DependencyService.Get<IRequestService>();
        }
       

        public async Task<List<DadosMobilePalestras>> GetPalestrasAsync(int idEvento)
        {
            // The three list calls pass their id in the query string, while GetUrlMaterialAsync
            // puts its id in the path. For example, event 3 gives GetPalestras?p_idEvento=3.
            var url = $"{AppSettings.WebApiUrl}/GARVEDOR/Eventos/Api/Materiais/GetPalestras?p_idEvento={idEvento}";
            var palestras = await RequestService.GetAsyncSecure<List<DadosMobilePalestras>>(url);
            return palestras;
        }

        public async Task<List<DadosMobileMateriais>> GetMateriaisPalestra(int idPalestra)
        {
            var url = $"{AppSettings.WebApiUrl}/GARVEDOR/Eventos/Api/Materiais/GetMateriaisPalestra?p_idpalestraplenaria={idPalestra}";
            var materiaisPalestra = await RequestService.GetAsyncSecure<List<DadosMobileMateriais>>(url);
            return materiaisPalestra;
        }

        public async Task<List<DadosMobileMateriais>> GetMateriaisOficina(int idOficina)
        {
            var url = $"{AppSettings.WebApiUrl}/GARVEDOR/Eventos/Api/Materiais/GetMateriaisOficina?p_idOficina={idOficina}";
            var materiaisPalestra = await RequestService.GetAsyncSecure<List<DadosMobileMateriais>>(url);
            return materiaisPalestra;
        }

        public async Task<string> GetUrlMaterialAsync(int idMaterial)
        {
            var url = $"{AppSettings.WebApiUrl}/GARVEDOR/Eventos/Api/Materiais/GetUrlMaterial/{idMaterial}";
            // Returns the material's address as a plain string deserialized from the reply.
            var urlMaterial = await RequestService.GetAsyncSecure<string>(url);
            return urlMaterial;
        }
    }
}
