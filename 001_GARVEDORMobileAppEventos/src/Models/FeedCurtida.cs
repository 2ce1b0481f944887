/*
 * A like on a feed post, holding its id, the post id and the liker's name and photo URL.
 */
namespace GARVEDOR.MobileApp.Eventos.Models
{
    public class FeedCurtida
    {
        public int idFeedCurtida { get; set; }
        public int idFeed { get; set; }
        public string nmUsuario { get; set; }
        public string urlFotoParticipante { get; set; }
    }
}
