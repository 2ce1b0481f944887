/*
 * A chat conversation record holding the chat id, the other participant's email, photo and name,
 * and the list of its messages; Preserve keeps all members through linking.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    [Preserve(AllMembers = true)]
    public class FeedChatConversaDados
    {
        public int idFeedAmizadeChat { get; set; }
        public string dsEmailParticipanteAmigo { get; set; }
        public string urlFotoParticipante { get; set; }
        public string dsNome { get; set; }

        public List<FeedChatMensagem> lstMensagens { get; set; }


        public void ActionExcluirMensagem(FeedChatConversaDados p_Mensagem)
        {

        }


        public ICommand CmdExcluirMensagem
        {
            get
            {
                // Command<T> passes the binding's CommandParameter on as the method argument.
                return new Command<FeedChatConversaDados>(ActionExcluirMensagem);
            }
        }
    }
}
