/*
 * Client for the event feed and friendships. It gets paged feed items, the comments and likes of a
 * feed item, and paged friend lists filtered by a search text. It also posts comments, looks up an
 * email by passport code and posts a FeedAmizade. Each method builds a /Np/Eventos/Api route on
 * AppSettings.WebApiUrl and calls the authenticated methods of the IRequestService from the
 * DependencyService. Ids and paging values go into the path, and user text is escaped with
 * Uri.EscapeDataString.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    public class FeedService : IFeedService
    {
        private readonly IRequestService RequestService;

        public FeedService()
        {
            RequestService = DependencyService.Get<IRequestService>();
        }

        public async Task<List<FeedItem>> GetFeedAsync(int idEvento, int nrPage, int PageSize)
        {
            // Page and size go straight into the path. For example, event 12, page 2 and size 10
            // give /Feed/12/2/10.
            var url = $"{AppSettings.WebApiUrl}/Np/Eventos/Api/Feed/{idEvento}/{nrPage}/{PageSize}";
            var list = await RequestService.GetAsyncSecure<List<FeedItem>>(url);
            return list;
        }

        public async Task<List<FeedComentario>> GetComentariosAsync(int idEvento, int idFeed)
        {
            var url = $"{AppSettings.WebApiUrl}/Np/Eventos/Api/FeedComentario/Get/{idEvento}/{idFeed}";
            var list = await RequestService.GetAsyncSecure<List<FeedComentario>>(url);
            return list;
        }

        public async Task<FeedComentario> PostComentarioAsync(int idEvento, FeedComentario Comentario)
        {
            // The event id goes in the path and the comment is sent as the request body.
            var url = $"{AppSettings.WebApiUrl}/Np/Eventos/Api/FeedComentario/Post/{idEvento}";
            var comm = await RequestService.PostAsyncSecure<FeedComentario>(url, Comentario);
            return comm;
        }

        public async Task<List<FeedCurtida>> GetCurtidasAsync(int idEvento, int idFeed)
        {
            var url = $"{AppSettings.WebApiUrl}/Np/Eventos/Api/FeedCurtida/Get/{idEvento}/{idFeed}";
            var list = await RequestService.GetAsyncSecure<List<FeedCurtida>>(url);
            return list;
        }

        public async Task<List<FeedAmizadeDados>> GetAmigosAsync(string dsEmail, int nrPage, int PageSize, string BarraPesquisa)
        {
            // The email is a path segment and the search text is a query value. Both are escaped
            // and null becomes empty, so a missing search sends p_pesquisa with no text.
            var url = $"{AppSettings.WebApiUrl}/Np/Eventos/Api/FeedAmizade/Get/{Uri.EscapeDataString(dsEmail ?? string.Empty)}/{nrPage}/{PageSize}?p_pesquisa={Uri.EscapeDataString(BarraPesquisa ?? string.Empty)}";
            var list = await RequestService.GetAsyncSecure<List<FeedAmizadeDados>>(url);
            return list;
        }

        public async Task<List<FeedAmizadeDados>> GetAmigosRecebidosAsync(string dsEmail, int nrPage, int PageSize, string BarraPesquisa)
        {
            // Same route shape as GetAmigosAsync; only the GetRecebidos action differs.
            var url = $"{AppSettings.WebApiUrl}/Np/Eventos/Api/FeedAmizade/GetRecebidos/{Uri.EscapeDataString(dsEmail ?? string.Empty)}/{nrPage}/{PageSize}?p_pesquisa={Uri.EscapeDataString(BarraPesquisa ?? string.Empty)}";
            var list = await RequestService.GetAsyncSecure<List<FeedAmizadeDados>>(url);
            return list;
        }

        public async Task<List<FeedAmizadeDados>> GetAmigosEnviadosAsync(string dsEmail, int nrPage, int PageSize, string BarraPesquisa)
        {
            // Same route shape again, this time with the GetEnviados action.
            var url = $"{AppSettings.WebApiUrl}/Np/Eventos/Api/FeedAmizade/GetEnviados/{Uri.EscapeDataString(dsEmail ?? string.Empty)}/{nrPage}/{PageSize}?p_pesquisa={Uri.EscapeDataString(BarraPesquisa ?? string.Empty)}";
            var list = await RequestService.GetAsyncSecure<List<FeedAmizadeDados>>(url);
            return list;
        }

        public async Task<string> GetEmailAmigoPassaporteAsync(string cdPassaporte)
        {
            // The passport code is escaped, and the reply is deserialized as a plain string.
            var url = $"{AppSettings.WebApiUrl}/Np/Eventos/Api/Usuario/GetDsEmail/?p_cdPassaporte={Uri.EscapeDataString(cdPassaporte ?? string.Empty)}";

            var email = await RequestService.GetAsyncSecure<string>(url);
            return email;

        }

        public async Task<bool> PostAmigoPassaporteAsync(FeedAmizade Amizade)
        {
            var url = $"{AppSettings.WebApiUrl }/Np/Eventos/Api/FeedAmizade/Post";

            // Returns the server's bool reply; the local named email holds that bool, not an
            // address.
            var email = await RequestService.PostAsyncSecure<bool>(url, Amizade);
            return email;
        }
    }
}
