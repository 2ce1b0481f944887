using System;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    /// <summary>
    /// A friendship as it is posted: dsEmailParticipante asked dsEmailParticipanteAmigo.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class FeedAmizade
    {
        public string dsEmailParticipante { get; set; }
        public string dsEmailParticipanteAmigo { get; set; }
        public string flAceito { get; set; }
        public string flRemovido { get; set; }
        public DateTime? dtSolicitacao { get; set; }
        public DateTime? dtAceite { get; set; }
    }
}
