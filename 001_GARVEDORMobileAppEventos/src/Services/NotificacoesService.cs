/*
 * Fetches the notifications of one event through the authenticated GetAsyncSecure of the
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
    public class NotificacoesService : INotificacoesService
    {
        private readonly IRequestService RequestService;

        public NotificacoesService()
        {
            RequestService = DependencyService.Get<IRequestService>();
        }

        public async Task<List<Notificacao>> GetNotificacoesAsync(int idEvento)
        {
            // HomeLogadoService posts the push token to this same route without an id; here the
            // event id is appended and a GET is sent.
            var url = $"{AppSettings.WebApiUrl}/GARVEDOR/Eventos/Api/Notificacoes/{idEvento}";
            var notificacoes = await RequestService.GetAsyncSecure<List<Notificacao>>(url);
            return notificacoes;
        }
    }
}
