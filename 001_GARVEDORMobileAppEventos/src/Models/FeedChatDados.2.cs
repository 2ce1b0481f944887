/*
 * One part of a partial chat summary entry, carrying the last message, its send time and the
 * unread count, with commands to open the conversation or its options popup.
 */
using System;
using System.Windows.Input;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    [Preserve(AllMembers = true)]
    public partial class FeedChatDados
    {
        public int idFeedAmizadeChat { get; set; }
        public string dsEmailParticipanteAmigo { get; set; }
        public string urlFotoParticipante { get; set; }
        public string dsUltimaMensagem { get; set; }
        public DateTime? dtEnvio { get; set; }
        public int nrNaoVisualizadas { get; set; }


        /// <summary>
        /// Opens FrmChat with the chat id and friend email of the conversation passed as the
        /// command parameter; the push is not awaited.
        /// </summary>
        public void ActionAbrirConversa(FeedChatDados p_Conversa)
        {
            AppSettings.Navigator.PushAsync(new Views.FrmChat(p_Conversa.idFeedAmizadeChat, p_Conversa.dsEmailParticipanteAmigo));
        }
        public async void ActionOpcoesChat(FeedChatDados p_Conversa)
        {
            // Pushes the chat options popup for this instance, with animation turned off by the
            // false argument.
            await PopupNavigation.Instance.PushAsync(new Views.FrmPopOpcoesChat(this), false);
        }

        public ICommand CmdAbrirChat
        {
            get
            {
                return new Command<FeedChatDados>(ActionAbrirConversa);
            }
        }
        public ICommand CmdOpcoesChat
        {
            get
            {
                return new Command<FeedChatDados>(ActionOpcoesChat);
            }
        }
    }
}
