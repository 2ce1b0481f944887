/*
 * Fetches a participant's agenda and single workshop or talk records from the web API. Each method
 * builds its URL from AppSettings.WebApiUrl and an id, then hands the GET to the IRequestService
 * taken from DependencyService in the constructor. Nothing is caught here, so request or
 * deserialization failures reach the caller.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using GARVEDOR.MobileApp.Eventos.Models;
using System.Net.Http;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    public class AgendaService : IAgendaService
    {
        readonly IRequestService RequestService;
        public AgendaService()
    {
        RequestService = DependencyService.Get<IRequestService>();
    }
    #region Agenda do Participante  
    public async Task<List<DadosAgendaParticipante>> GetAgendaParticipanteAsync(int idEvento)
    {
            // The event id is appended as the p_id query parameter, so idEvento 7 gives
            // "<WebApiUrl>/GARVEDOR/Eventos/Api/Agendas/Get?p_id=7".
            var UrlArquivo = AppSettings.WebApiUrl + "/GARVEDOR/Eventos/Api/Agendas/Get" + "?p_id=" + idEvento;
           var RetornoJson =  await RequestService.GetAsyncSecure<List<DadosAgendaParticipante>>(UrlArquivo);
           return RetornoJson;
        }
        public async Task<Oficina> GetOficinaAsync(int idOficina)
        {
            var UrlArquivo = AppSettings.WebApiUrl + "/GARVEDOR/Eventos/Api/Oficinas/" + idOficina;
            var RetornoJson = await RequestService.GetAsyncSecure<Oficina>(UrlArquivo);
            return RetornoJson;
        }
        public async Task<Oficina> GetPalestraAsync(int idPalestraPlenaria)
        {
            // A talk is read into the same Oficina type as a workshop, from the GetPalestra route
            // of the Oficinas controller.
            var UrlArquivo = AppSettings.WebApiUrl + "/GARVEDOR/Eventos/Api/Oficinas/GetPalestra/" + idPalestraPlenaria;
            var RetornoJson = await RequestService.GetAsyncSecure<Oficina>(UrlArquivo);
            return RetornoJson;
        }
        #endregion
    }
}
