/*
 * Fetches the speaker list for one event through the request service that the Xamarin.Forms
 * dependency service supplies at construction.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    public class PalestrantesService : IPalestrantesService
    {
        readonly IRequestService RequestService;

        public PalestrantesService()
        {
            RequestService = DependencyService.Get<IRequestService>();
        }
        public async Task<List<Palestrante>> GetPalestrantesAsync(int idEvento)
        {
            // Joins the configured Web API base, the fixed path and the event id, so event 7 ends
            // the URI in /professores/7.
            string uri = string.Format("{0}/np/eventos/api/professores/{1}", AppSettings.WebApiUrl, idEvento);

            return await RequestService.GetAsyncSecure<List<Palestrante>>(uri);
        }
    }
}
