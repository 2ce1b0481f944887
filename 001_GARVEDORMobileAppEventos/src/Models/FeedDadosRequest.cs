/*
 * Request body for a feed post; AnotacaoMaterial fills it with idFeed 0 and leaves nmFoto and
 * dtPublicacao unset.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
namespace GARVEDOR.MobileApp.Eventos.Models
{

    [Preserve(AllMembers = true)]
    public class FeedDadosRequest
    {
        public int idFeed { get; set; }
        public int idEvento { get; set; }
        public string dsEmailParticipante { get; set; }
        public string dsPublicacao { get; set; }
        public string nmFoto { get; set; }
        public DateTime dtPublicacao { get; set; }
    }
}
