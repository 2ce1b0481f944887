/*
 * Reads and submits evaluations of an event and of its workshops through the web API. Each route
 * is built with string.Format from AppSettings.WebApiUrl and the ids, then sent through the
 * IRequestService obtained from DependencyService. A Get*Avaliacao call loads a
 * ResponseGet*Avaliacao object, and the matching Post*Avaliacao sends an object of that type back,
 * with the server answering a bool. Nothing is caught here, so HTTP or deserialization failures
 * propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Threading.Tasks;
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Models.Responses;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    public class AvaliacoesService : IAvaliacoesService
    {
        readonly IRequestService RequestService;

        public AvaliacoesService()
        {
            RequestService = DependencyService.Get<IRequestService>();
        }

        public async Task<DadosEventoAvaliado> GetEventoAvaliadoAsync(int idEvento)
        {
            // {1} becomes the event id as a path segment, so id 12 gives
            // ".../Avaliacoes/GetEventoAvaliado/12".
            var _UrlArquivo = string.Format("{0}/Np/Eventos/Api/Avaliacoes/GetEventoAvaliado/{1}", AppSettings.WebApiUrl,
                idEvento);
            var Retorno = await RequestService.GetAsyncSecure<DadosEventoAvaliado>(_UrlArquivo);
            return Retorno;
        }

        public async Task<ResponseGetEventoAvaliacao> GetEventoAvaliacaoAsync(int idEvento)
        {
            var _UrlArquivo = string.Format("{0}/np/eventos/api/Avaliacoes/GetEventoAvaliacao/{1}",
                AppSettings.WebApiUrl,
                idEvento);
            var Retorno = await RequestService.GetAsyncSecure<ResponseGetEventoAvaliacao>(_UrlArquivo);
            return Retorno;
        }

        public async Task<bool> PostEventoAvaliacaoAsync(int idEvento, ResponseGetEventoAvaliacao AvaliacaoEvento)
        {
            var _UrlArquivo = string.Format("{0}/np/eventos/api/Avaliacoes/PostEventoAvaliacao/{1}",
                AppSettings.WebApiUrl,
                idEvento);
            // The evaluation object is the request body, and the bool from the server is returned
            // unchanged.
            var Retorno = await RequestService.PostAsyncSecure<bool>(_UrlArquivo, AvaliacaoEvento);
            return Retorno;
        }

        // Oficinas
        public async Task<List<DadosAvaliacaoOficina>> GetOficinasAsync(int idEvento)
        {
            var _UrlArquivo = string.Format("{0}/np/eventos/api/Avaliacoes/GetOficinas/{1}", AppSettings.WebApiUrl,
                idEvento);
            var Retorno = await RequestService.GetAsyncSecure<List<DadosAvaliacaoOficina>>(_UrlArquivo);
            return Retorno;
        }

        public async Task<ResponseGetOficinaAvaliacao> GetOficinaAvaliacaoAsync(int idEvento, int idOficina)
        {
            // Both ids go into the path in the order event then workshop, so (12, 3) gives
            // ".../GetOficinaAvaliacao/12/3".
            var _UrlArquivo = string.Format("{0}/np/eventos/api/Avaliacoes/GetOficinaAvaliacao/{1}/{2}",
                AppSettings.WebApiUrl,
                idEvento, idOficina);
            var Retorno =
                await RequestService.GetAsyncSecure<Eventos.Models.Responses.ResponseGetOficinaAvaliacao>(_UrlArquivo);
            return Retorno;
        }

        public async Task<List<DadosAvaliacaoProfessor>> GetOficinaProfessores(int idEvento, int idOficina)
        {
            // This route is on the Eventos controller rather than Avaliacoes. The workshop id goes
            // in the query string and p_avaliacao is fixed to Sim, so (12, 3) gives
            // ".../GetOficinaProfessores/12?p_idOficina=3&p_avaliacao=Sim".
            var _UrlArquivo = string.Format(
                "{0}/np/eventos/api/Eventos/GetOficinaProfessores/{1}?p_idOficina={2}&p_avaliacao=Sim",
                AppSettings.WebApiUrl,
                idEvento, idOficina);
            var Retorno = await RequestService.GetAsyncSecure<List<DadosAvaliacaoProfessor>>(_UrlArquivo);
            return Retorno;
        }

        public async Task<bool> PostOficinaAvaliacaoAsync(int idEvento, int idOficina,
            ResponseGetOficinaAvaliacao PostOficinaAvaliacao)
        {
            var _UrlArquivo = string.Format("{0}/np/eventos/api/Avaliacoes/PostOficinaAvaliacao/{1}/{2}",
                AppSettings.WebApiUrl,
                idEvento, idOficina);
            // The body and the bool result are handled the same way as in
            // PostEventoAvaliacaoAsync, with both ids in the path.
            var Retorno = await RequestService.PostAsyncSecure<bool>(_UrlArquivo, PostOficinaAvaliacao);
            return Retorno;
        }
    }
}
