/*
 * Async contract for an event feed and for Amizade links. It covers paged FeedItem lists per
 * event, FeedComentario and FeedCurtida lists for one feed item, posting a comment, and
 * friendships made through a passport code.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    public interface IFeedService
    {

        Task<List<FeedItem>> GetFeedAsync(Int32 idEvento, Int32 nrPage, Int32 PageSize);
        Task<List<FeedComentario>> GetComentariosAsync(Int32 idEvento, Int32 idFeed);

        Task<FeedComentario> PostComentarioAsync(Int32 idEvento, FeedComentario Comentario);

        Task<List<FeedCurtida>> GetCurtidasAsync(Int32 idEvento, Int32 idFeed);

        /// <summary>
        /// The three Amigos calls share one parameter shape: the owner's email, page number, page
        /// size and a search-bar text filter.
        /// </summary>
        Task<List<FeedAmizadeDados>> GetAmigosAsync(String dsEmail, Int32 nrPage, Int32 PageSize, String BarraPesquisa);

        Task<List<FeedAmizadeDados>> GetAmigosRecebidosAsync(String dsEmail, Int32 nrPage, Int32 PageSize, String BarraPesquisa);

        Task<List<FeedAmizadeDados>> GetAmigosEnviadosAsync(String dsEmail, Int32 nrPage, Int32 PageSize, String BarraPesquisa);
     
        Task<String> GetEmailAmigoPassaporteAsync(String cdPassaporte);

        Task<Boolean> PostAmigoPassaporteAsync(FeedAmizade Amizade);
    }
}
