/*
 * Downloads the map of an event as raw bytes through the authenticated GetAsyncSecure of the
 * IRequestService from the DependencyService.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    public class MapaEventoService : IMapaEventoService
    {
        private readonly IRequestService RequestService;

        public MapaEventoService()
        {
            RequestService = DependencyService.Get<IRequestService>();
        }

        public async Task<byte[]> GetMapaEventoAsync(int idEvento)
        {
            // The event id is the last path segment, so event 7 gives /MapaEvento/7.
            var url = $"{AppSettings.WebApiUrl}/GARVEDOR/Eventos/Api/MapaEvento/{idEvento}";
            var mapaEvento = await RequestService.GetAsyncSecure<byte[]>(url);
            return mapaEvento;
        }
    }
}
