/*
 * Plain data row for the chat list, filled from a web response; BatePapoVM title-cases
 * nmParticipante and sets ItemsChat to the paged collection the row belongs to.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Extended;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    public partial class FeedChatDados
    {
        public int nrPessoa { get; set; }

        public int nrParticipante { get; set; }

        public string nmParticipante { get; set; }

        public string dsMensagem { get; set; }

        public int nrMensagemNaoLidas { get; set; }

        public DateTime dtMensagem { get; set; }

        public string dsImagemPerfil { get; set; }

        public string cdClassificacao { get; set; }

        public InfiniteScrollCollection<FeedChatDados> ItemsChat { get; set; }
    }
}
