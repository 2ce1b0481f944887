/*
 * A friend or friend-request entry whose commands change the friendship through one endpoint,
 * /np/eventos/api/feedamizade/Post, authenticated with the shared user token. The four actions
 * differ in which email goes in which field and in the accept and remove flags they send. Each one
 * reloads a different list on tlAmigos when the API answers true. tlAmigos must therefore be set
 * before any command runs, and every failure shows the connection error dialog.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    [Preserve(AllMembers = true)]
    public class FeedAmizadeDados
    {
        public string dsEmailParticipante { get; set; }
        public string dsNome { get; set; }
        public string urlFotoParticipante { get; set; }
        public string flAceito { get; set; }

        /// <summary>
        /// The friends view model that owns this entry; after a successful change, each action
        /// reloads the list that the change affects.
        /// </summary>
        public ViewModels.Feed.AmigosVM tlAmigos { get; set; }

        /// <summary>
        /// Asks for confirmation first. The current user goes in dsEmailParticipante and this entry
        /// in the friend field, with flRemovido "Sim". On true the full friend list is reloaded,
        /// and an exception from the reload also ends in the connection error dialog.
        /// </summary>
        public async void ActionRemoverAmigo()
        {
            if (await Services.DialogServices.ConfirmacaoMensagem("", "Deseja realmente remover o " + dsNome + "?", "Sim", "Não"))
            {
                try
                {
                    FeedAmizade amizade = new FeedAmizade
                    {
                        dsEmailParticipante = Services.UsuarioServices.UsuarioApp.dsEmail,
                        dsEmailParticipanteAmigo = dsEmailParticipante,
                        flRemovido = "Sim"
                    };

                    var amizaderetorno = await Services.JsonServices.PostAsyncSecure<bool>(AppSettings.WebApiUrl, $"/np/eventos/api/feedamizade/Post", Services.UsuarioServices.UsuarioApp.token_type, Services.UsuarioServices.UsuarioApp.access_token, amizade);

                    if (amizaderetorno)
                    {
                        await tlAmigos.InicializaAmigos();
                        await Services.DialogServices.MostrarMensagem("", "Amigo Removido Com Sucesso!!");
                    }
                }
                catch
                {
                    await Services.DialogServices.MostrarErroConexao();
                }
            }
        }
        /// <summary>
        /// The direction is reversed here: this entry is the requester in dsEmailParticipante and
        /// the current user is the friend. The request is marked accepted with the current local
        /// time, then the received-requests list is reloaded.
        /// </summary>
        public async void ActionAceitaAmigo()
        {
            try
            {
                FeedAmizade amizade = new FeedAmizade
                {
                    dsEmailParticipante = dsEmailParticipante,
                    dsEmailParticipanteAmigo = Services.UsuarioServices.UsuarioApp.dsEmail,
                    flAceito = "Sim",
                    flRemovido = "Não",
                    dtAceite = DateTime.Now
                };
                var amizaderetorno = await Services.JsonServices.PostAsyncSecure<bool>(AppSettings.WebApiUrl, $"/np/eventos/api/feedamizade/Post", Services.UsuarioServices.UsuarioApp.token_type, Services.UsuarioServices.UsuarioApp.access_token, amizade);

                if (amizaderetorno)
                {
                    await tlAmigos.InicializaAmigosRecebidos();
                    await Services.DialogServices.MostrarMensagem("", "Amigo Aceito Com Sucesso!!");
                }
            }
            catch
            {
                await Services.DialogServices.MostrarErroConexao();
            }

        }
        /// <summary>
        /// Uses the same direction as accepting but sends flAceito "Não" and flRemovido "Sim", and
        /// refreshes only the received-requests list.
        /// </summary>
        public async void ActionRejeitaAmigo()
        {
            try
            {
                FeedAmizade amizade = new FeedAmizade
                {
                    dsEmailParticipante = dsEmailParticipante,
                    dsEmailParticipanteAmigo = Services.UsuarioServices.UsuarioApp.dsEmail,
                    flAceito = "Não",
                    flRemovido = "Sim"
                };
                var amizaderetorno = await Services.JsonServices.PostAsyncSecure<bool>(AppSettings.WebApiUrl, $"/np/eventos/api/feedamizade/Post", Services.UsuarioServices.UsuarioApp.token_type, Services.UsuarioServices.UsuarioApp.access_token, amizade);

                if (amizaderetorno)
                {
                    await tlAmigos.InicializaAmigosRecebidos();
                    await Services.DialogServices.MostrarMensagem("", "Amigo Rejeitado Com Sucesso!!");
                }
            }
            catch
            {
                await Services.DialogServices.MostrarErroConexao();
            }

        }

        /// <summary>
        /// Withdraws a request the current user sent. The current user is the requester and this
        /// entry is the target, and the sent-requests list is reloaded on success.
        /// </summary>
        public async void ActionCancelaAmigo()
        {
            try
            {
                FeedAmizade amizade = new FeedAmizade
                {
                    dsEmailParticipante = Services.UsuarioServices.UsuarioApp.dsEmail,
                    dsEmailParticipanteAmigo = dsEmailParticipante,
                    flAceito = "Não",
                    flRemovido = "Sim"
                };
                var amizaderetorno = await Services.JsonServices.PostAsyncSecure<bool>(AppSettings.WebApiUrl, $"/np/eventos/api/feedamizade/Post", Services.UsuarioServices.UsuarioApp.token_type, Services.UsuarioServices.UsuarioApp.access_token, amizade);

                if (amizaderetorno)
                {
                    await tlAmigos.InicializaAmigosEnviados();
                    await Services.DialogServices.MostrarMensagem("", "Solicitação de amizade cancelada com Sucesso!!");
                }
            }
            catch
            {
                await Services.DialogServices.MostrarErroConexao();
            }

        }
        /// <summary>
        /// Pushes a chat with id 0 for the contact passed as parameter, without awaiting the push.
        /// It then removes the page second from the top of the stack as it stands at that moment;
        /// for example, with three pages on the stack it removes the one at index 1.
        /// </summary>
        public void ActionNovaConversa(FeedAmizadeDados p_Conversa)
        {
            AppSettings.Navigator.PushAsync(new Views.FrmChat(0, p_Conversa.dsEmailParticipante));
            AppSettings.Navigator.Navigation.RemovePage(AppSettings.Navigator.Navigation.NavigationStack.ElementAt(AppSettings.Navigator.Navigation.NavigationStack.Count() - 2));
        }


        /// <summary>
        /// Only these four actions have commands; ActionNovaConversa is called directly with the
        /// entry to chat with.
        /// </summary>
        public ICommand CmdRemoveAmigo
        {
            get
            {
                return new Command(ActionRemoverAmigo);
            }
        }
        public ICommand CmdAceitaAmigo
        {
            get
            {
                return new Command(ActionAceitaAmigo);
            }
        }
        public ICommand CmdRejeitaAmigo
        {
            get
            {
                return new Command(ActionRejeitaAmigo);
            }
        }
        public ICommand CmdCancelaAmigo
        {
            get
            {
                return new Command(ActionCancelaAmigo);
            }
        }

    }
}
