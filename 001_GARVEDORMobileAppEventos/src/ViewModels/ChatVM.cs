/*
 * Runs one chat screen with a friend. The constructor stores the screen, the conversation id and
 * the friend's e-mail, and starts CarregaConversa to fill ListMessages. It then hands the e-mail,
 * the screen and that same collection to the static ChatServices, so messages arriving there land
 * in the list on screen. CarregaMaisMensagens pulls older messages in pages of 15, puts them ahead
 * of the current list and swaps in the combined collection. SendCommand posts through
 * EnviaMensagem, which also relays the text over the ChatServices hub proxy, and shows the message
 * only once the server accepts it.
 */
namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using MvvmHelpers;
    using Models;
    using Services;
    using Views;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    /// <summary>
    /// Chat vm.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ChatVM : BaseViewModel
    {
        /// <summary>
        /// Replaced as a whole rather than cleared when older messages load, so any other holder of
        /// the previous instance must be pointed at the new one, as CarregaMaisMensagens does for
        /// ChatServices.
        /// </summary>
        ObservableRangeCollection<FeedChatMensagem> _listMessages;

        /// <summary>
        /// The is message list.
        /// </summary>
        public ObservableRangeCollection<FeedChatMensagem> ListMessages
        {
            get
            {
                return _listMessages;
            }
            set
            {
                _listMessages = value;
                OnPropertyChanged("ListMessages");
            }
        }

        string _outText;

        /// <summary>
        /// The is out text.
        /// </summary>
        public string OutText
        {
            get
            {
                return _outText;
            }
            set
            {
                _outText = value;
                OnPropertyChanged("OutText");
            }
        }

        string _isFoto;

        /// <summary>
        /// The is foto.
        /// </summary>
        public string IsFoto
        {
            get
            {
                return _isFoto;
            }
            set
            {
                _isFoto = value;
                OnPropertyChanged("IsFoto");
            }
        }

        int _isIdConversa;

        /// <summary>
        /// The is identifier conversa.
        /// </summary>
        public int IsIdConversa
        {
            get
            {
                return _isIdConversa;
            }
            set
            {
                _isIdConversa = value;
                OnPropertyChanged("IsIdConversa");
            }
        }

        string _isEmailAmigo;

        /// <summary>
        /// The is email amigo.
        /// </summary>
        public string IsEmailAmigo
        {
            get
            {
                return _isEmailAmigo;
            }
            set
            {
                _isEmailAmigo = value;
                OnPropertyChanged("IsEmailAmigo");
            }
        }

        /// <summary>
        /// The is tela.
        /// </summary>
        public FrmChat IsTela { get; set; }

        bool isRecarregando;

        /// <summary>
        /// The is recarregando.
        /// </summary>
        public bool IsRecarregando {
            get {
                return isRecarregando;
            }
            set {
                isRecarregando = value;
                OnPropertyChanged("IsRecarregando");
            }
        }

        /// <summary>
        /// Count of older-message pages already requested; the constructor starts it at 0, meaning
        /// only what CarregaConversa loaded is shown.
        /// </summary>
        int _isnrPage;

        /// <summary>
        /// The is nr page.
        /// </summary>
        public int IsnrPage
        {
            get
            {
                return _isnrPage;
            }
            set
            {
                _isnrPage = value;
                OnPropertyChanged("IsnrPage");
            }
        }

        /// <summary>
        /// Carregas the mais mensagens.
        /// </summary>
        public async Task CarregaMaisMensagens()
        {
			// The page advances before the request, so the first call after construction asks for
			// page 1 with 15 messages. It goes back when the call fails, so that page is asked for
			// again.
			IsnrPage = IsnrPage + 1;
			try
			{
				var teste = await JsonServices.GetAsyncSecure<List<FeedChatMensagem>>(AppSettings.WebApiUrl, "/np/eventos/api/feedChat/GetConversaCarregarMais/" + IsIdConversa.ToString() + "/" + IsnrPage.ToString() + "/" + 15.ToString(), UsuarioServices.UsuarioApp.token_type, UsuarioServices.UsuarioApp.access_token);
				// A null result leaves the list as it was, while IsnrPage stays advanced.
				if (teste != null)
				{
					var listMessages = new ObservableRangeCollection<FeedChatMensagem>(teste);
					// Each message is marked by direction: IsTextIn is false when the logged-in
					// user's e-mail sent it and true otherwise, the same rule CarregaConversa and
					// SendCommand apply.
					for (int x = 0; x < listMessages.Count(); x++)
					{
						if (listMessages.ElementAt(x).dsEmailEnvio == UsuarioServices.UsuarioApp.dsEmail)
						{
							listMessages.ElementAt(x).IsTextIn = false;
						}
						else
						{
							listMessages.ElementAt(x).IsTextIn = true;
						}
					}

					// The messages already shown are appended after the fetched page, so the older
					// page comes first. Example: with 30 messages on screen and 15 fetched, the
					// new collection holds the 15 fetched ones followed by those 30, 45 in all.
					foreach (var msg in ListMessages)
					{
						listMessages.Add(msg);
					}

					ListMessages = listMessages;
					// Live messages from ChatServices go to the collection now on screen.
					ChatServices.ListMessages = ListMessages;
				}
			}
			catch
			{
				IsnrPage = IsnrPage - 1;
				await DialogServices.MostrarErroConexao();
			}
		}

        /// <summary>
        /// The carregar mais mensagens command.
        /// </summary>
        public ICommand CmdCarregarMaisMensagens => new Command(async () =>
                                     {
										 // CarregaMaisMensagens catches its own request errors, so
										 // IsRecarregando returns to false after both a success
										 // and a failed request. The property builds a new Command
										 // each time it is read.
										 IsRecarregando = true;
										 await CarregaMaisMensagens();
										 IsRecarregando = false;
									 });

        /// <summary>
        /// The send command.
        /// </summary>
        public ICommand SendCommand { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:NP.MobileApp.Eventos.ViewModels.ChatVM"/> class.
        /// </summary>
        public ChatVM(FrmChat p_Tela, int p_idFeedAmizadeChat, string p_dsEmailAmigo)
        {
            IsnrPage = 0;
            ListMessages = new ObservableRangeCollection<FeedChatMensagem>();
            IsTela = p_Tela;
            IsIdConversa = p_idFeedAmizadeChat;
            IsEmailAmigo = p_dsEmailAmigo;
            // CarregaConversa is async void and not awaited, so the constructor goes on at once.
            // It adds into the collection created above, the same instance handed to ChatServices
            // below, so messages it loads later still show up there.
            CarregaConversa(p_idFeedAmizadeChat, p_dsEmailAmigo);
            ChatServices.IsEmailAmigo = IsEmailAmigo;
            ChatServices.IsTela = IsTela;
            ChatServices.ListMessages = ListMessages;
            SendCommand = new Command(async () =>
            {
                // IsBusy stays true while a send is in flight, so a second tap is dropped rather
                // than posting the text twice. A blank or whitespace-only box does nothing.
                if (IsBusy == false)
                {
                    if (string.IsNullOrWhiteSpace(OutText))
                    {
                        return;
                    }

                    IsBusy = true;
                    try
                    {
                        var message = new FeedChatMensagem
                        {
                            dsEmailEnvio = UsuarioServices.UsuarioApp.dsEmail,
                            dsMensagem = OutText,
                            IsTextIn = false,
                            dtEnvio = DateTime.Now
                        };
                        // The message joins the list, the box is cleared and the view scrolls down
                        // only when the server returns true; on false or an exception the typed
                        // text stays for another try.
                        if (await EnviaMensagem(message))
                        {
                            ListMessages.Add(message);
                            OutText = "";
                            IsTela.AjustaChatParaBaixo();
                        }
                    }
                    catch
                    {
                        IsBusy = false;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
            });
        }

        /// <summary>
        /// Carregas the conversa.
        /// </summary>
        /// <param name="p_idFeedAmizadeChat">P identifier feed amizade chat.</param>
        /// <param name="p_dsEmailAmigo">P email amigo.</param>
        public async void CarregaConversa(int p_idFeedAmizadeChat, string p_dsEmailAmigo)
        {           
            // A null response, a null name or a null message list throws inside this block and the
            // empty catch swallows it, so the screen keeps whatever messages were added before the
            // failure and shows no error.
            try
            {
                // Both e-mails are escaped with Uri.EscapeDataString, and a null one becomes an
                // empty segment. The id in the URL is replaced below by the id the server returns,
                // and later paging and posting use that value.
                var r = await JsonServices.GetAsyncSecure<FeedChatConversaDados>(AppSettings.WebApiUrl, "/np/eventos/api/feedchat/getconversa/" + p_idFeedAmizadeChat.ToString() + "/" + Uri.EscapeDataString(UsuarioServices.UsuarioApp.dsEmail ?? string.Empty) + "/?p_dsEmailParticipanteAmigo=" + Uri.EscapeDataString(p_dsEmailAmigo ?? string.Empty), UsuarioServices.UsuarioApp.token_type, UsuarioServices.UsuarioApp.access_token);
                // Lower-casing first lets title casing change an all-caps name: "NOME COMPLETO"
                // becomes "Nome Completo".
                IsTitle = AppSettings.myTI.ToTitleCase(r.dsNome.ToLower());                
                IsFoto = r.urlFotoParticipante;
                IsIdConversa = r.idFeedAmizadeChat;
                for (int x = 0; x < r.lstMensagens.Count(); x++)
                {
                    if (r.lstMensagens.ElementAt(x).dsEmailEnvio == UsuarioServices.UsuarioApp.dsEmail)
                    {
                        r.lstMensagens.ElementAt(x).IsTextIn = false;
                    }
                    else
                    {
                        r.lstMensagens.ElementAt(x).IsTextIn = true;
                    }
					ListMessages.Add(r.lstMensagens.ElementAt(x));
                }
                IsTela.AjustaChatParaBaixo();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Enviars the mensagem.
        /// </summary>
        /// <param name="p_Mensagem">P message.</param>
        public async Task<bool> EnviaMensagem(FeedChatMensagem p_Mensagem)
        {
            try
            {
				// The conversation id, both e-mails and the message text go as escaped path
				// segments with no body; a null field becomes an empty segment.
				bool retorno = await JsonServices.PostAsyncSecure<bool>(AppSettings.WebApiUrl, "/np/eventos/api/feedChat/PostMensagem/" + IsIdConversa.ToString() + "/" + Uri.EscapeDataString(p_Mensagem.dsEmailEnvio ?? string.Empty) + "/" + Uri.EscapeDataString(IsEmailAmigo ?? string.Empty) + "/" + Uri.EscapeDataString(p_Mensagem.dsMensagem ?? string.Empty), UsuarioServices.UsuarioApp.token_type, UsuarioServices.UsuarioApp.access_token, null);
				// After the post, the text is also relayed to the friend through the hub proxy,
				// and the chat list screen held by ChatServices is reinitialized. Both steps run
				// whatever the post returned.
				await ChatServices.ChatHubProxy.Invoke("SendChatMessage", IsEmailAmigo, p_Mensagem.dsMensagem);
                await ChatServices.IsTelaBatePapo.InicializaChat();
				return retorno;
			}
            catch
            {
                // Any exception in these three steps yields false, which SendCommand treats as not
                // sent.
                return false;
            }
        }
    }
}
