/*
 * Feeds the chat list page from a paged web endpoint. The constructor connects the chat service if
 * needed, registers this instance with ChatServices, and builds ItemsChat, whose OnLoadMore
 * fetches the page numbered by nrPage. InicializaChat runs from the constructor and from
 * CmdAtualizaChat. It clears the list, fetches page 0 itself and sets nrPage to 1, so later scroll
 * loads continue from page 1, and it sets IsChatVazio. Each fetched row is title-cased and given a
 * reference to ItemsChat.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Runtime.CompilerServices;

using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Extended;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using System.Globalization;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    [Preserve(AllMembers = true)]
    public class BatePapoVM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Portuguese (pt-BR) text rules with user overrides off, used to title-case participant
        /// names.
        /// </summary>
        public TextInfo myTI
        {
            get;
            set;
        } = new CultureInfo("pt-BR", false).TextInfo;

        /// <summary>
        /// Rows per request; it goes into the URL as the last segment, after the email and the page
        /// number.
        /// </summary>
        private const int PageSize = 10;

        public InfiniteScrollCollection<FeedChatDados> ItemsChat
        {
            get;

            private set;
        }

        public BatePapoVM()
        {
            //Singnal R Conectar
            if(!ChatServices.IsConectou)
                ChatServices.ConectarNoChat();
            ChatServices.Current.AtualizarStatusConexao();
            // ChatServices keeps a reference to this instance, and building another BatePapoVM
            // replaces it.
            ChatServices.IsTelaBatePapo = this;

            IsChatVazio = false;
            // OnLoadMore fetches the page in nrPage and then advances nrPage; a failed request
            // leaves nrPage, so the page is asked for again.
            ItemsChat = new InfiniteScrollCollection<FeedChatDados>
            {
                OnLoadMore = async () =>
                {
                    IsBusy = true;
                    var items = new List<FeedChatDados>();
                    try
                    {
                        items = await JsonServices.GetAsyncSecure<List<FeedChatDados>>(AppSettings.WebApiUrl, "/np/eventos/api/feedchat/getchats/"
                                                                                        + UsuarioServices.UsuarioApp.dsEmail
                                                                                        + "/" + nrPage.ToString()
                                                                                        + "/" + PageSize.ToString(), Services.UsuarioServices.UsuarioApp.token_type, Services.UsuarioServices.UsuarioApp.access_token);

                        for (int x = 0; x < items.Count(); x++)
                        {
                            // Lowering first matters because ToTitleCase leaves all-capital words
                            // as they are: "SALA DE APOIO" becomes "Sala De Apoio". A null name
                            // throws here, and the catch turns that into an empty page.
                            items.ElementAt(x).nmParticipante = myTI.ToTitleCase(items.ElementAt(x).nmParticipante.ToLower());
                            items.ElementAt(x).ItemsChat = ItemsChat;
                        }
                        nrPage++;
                    }
                    catch
                    {
                        items = new List<FeedChatDados>();
                    }
                    // Reached after both success and failure, because the catch does not rethrow.
                    IsBusy = false;
                    return items;
                },
            };

            InicializarChat();
        }

        private bool _isBusy;

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        private bool isRecarregando;
        public bool IsRecarregando
        {
            get
            {
                return isRecarregando;
            }
            set
            {
                isRecarregando = value;
                OnPropertyChanged("IsRecarregando");
            }
        }
        

        private bool _isChatVazio;
        public bool IsChatVazio
        {
            get
            {
                return _isChatVazio;
            }
            set
            {
                _isChatVazio = value;
                OnPropertyChanged("IsChatVazio");
            }
        }

        int nrPage;
        /// <summary>
        /// async void wrapper so the constructor can start the load without awaiting it.
        /// </summary>
        async void InicializarChat()
        {
            await InicializaChat();
        }

        public async Task InicializaChat()
        {
            ItemsChat.Clear();
            // This statement discards the rows the direct call returns; on success the call
            // advances nrPage, which the next line undoes.
            await ItemsChat.OnLoadMore();
            // Reset so the request below asks for page 0.
            nrPage = 0;
            var items = new List<FeedChatDados>();
            try
            {
                items = await JsonServices.GetAsyncSecure<List<FeedChatDados>>(AppSettings.WebApiUrl, "/np/eventos/api/feedchat/getchats/"
                                                                                    + UsuarioServices.UsuarioApp.dsEmail
                                                                                    + "/" + nrPage.ToString()
                                                                                    + "/" + PageSize.ToString(),Services.UsuarioServices.UsuarioApp.token_type, Services.UsuarioServices.UsuarioApp.access_token);

                for (int x = 0; x < items.Count(); x++)
                {
                    items.ElementAt(x).nmParticipante = myTI.ToTitleCase(items.ElementAt(x).nmParticipante.ToLower());
                    items.ElementAt(x).ItemsChat = ItemsChat;
                }
            }
            catch
            {
                // A failed first page is told as such, not shown as an empty chat list.
                await DialogServices.MostrarErroConexao();
                return;
            }
            // The next OnLoadMore then requests page 1 with size 10.
            nrPage = 1;
            ItemsChat.AddRange(items);
            // The empty state depends only on this first page.
            if (items.Count() == 0)
            {
                IsChatVazio = true;
            }
            else
            {
                IsChatVazio = false;
            }
        }

        public async void ActionNovaConversa()
        {
            // Pushes onto the shared AppSettings.Navigator, the same navigator
            // AvaliarOficinaViewModel pops from.
            await AppSettings.Navigator.PushAsync(new Views.FrmNovaConversa());
        }

        public ICommand CmdAtualizaChat
        {
            get
            {
                // IsRecarregando is true while the reload runs. It still ends false after a failed
                // first page, because InicializaChat catches the request error.
                return new Command(async () =>
                {
                    IsRecarregando = true;
                    await InicializaChat();
                    IsRecarregando = false;
                });
            }
        }

        public ICommand CmdClickNovaConversa
        {
            get
            {
                return new Command(() => ActionNovaConversa());
            }
        }
    }
}
