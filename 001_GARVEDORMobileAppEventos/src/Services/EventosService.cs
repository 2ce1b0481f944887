/*
 * Loads event lists from the server: all events, the events of the signed-in user, and the list
 * from the GetEventosParticipanteImperdiveis route. It uses the IRequestService from the
 * DependencyService and returns the deserialized lists.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    public class EventosService : IEventosService
    {
        private readonly IRequestService RequestService;

        public EventosService()
        {
            RequestService = DependencyService.Get<IRequestService>();
        }

        #region Eventos Services

        public async Task<List<Evento>> GetEventosAsync()
        {
            var url = AppSettings.WebApiUrl + "/GARVEDOR/Eventos/api/eventos/Get";
            // This call uses the plain GetAsync, while the other two methods here use the secure
            // variant.
            var eventos = await RequestService.GetAsync<List<Evento>>(url);
            return eventos;
        }

        public async Task<List<Evento>> GetMeusEventosAsync()
        {
            // The email comes from UsuarioServices.UsuarioApp, so UsuarioApp must be set before
            // this runs. The email is escaped, and a null email sends an empty value.
            var url = AppSettings.WebApiUrl + "/np/eventos/api/Eventos/GetEventosParticipante/?email="+Uri.EscapeDataString(UsuarioServices.UsuarioApp.dsEmail ?? string.Empty);
            var eventos = await RequestService.GetAsyncSecure<List<Evento>>(url);
            return eventos;
        }

        public async Task<List<Evento>> GetEventosImperdiveisAsync()
        {
            var url = AppSettings.WebApiUrl + "/np/eventos/api/Eventos/GetEventosParticipanteImperdiveis";
            var eventos = await RequestService.GetAsyncSecure<List<Evento>>(url);
            return eventos;
        }

        #endregion
    }
}
