/*
 * Drives a friends screen with three tabs: accepted friends, requests received and requests sent.
 * Each tab has an infinite-scroll collection whose loader asks the feed service for one page at a
 * time, using the user's email and the current search text. Switching tabs, typing a search or
 * pulling to refresh goes through the matching Inicializa method, which clears that list and
 * refills it from page 0. All three lists share the nrPage counter and the empty-list flag.
 * nrCarga lets only the newest load fill a list, and scanning a friend's QR code adds that friend.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using static GARVEDOR.MobileApp.Eventos.Services.UsuarioServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels.Feed
{
    [Preserve(AllMembers = true)]
    public class AmigosVM : BaseViewModel
    {
        //instancia a api
        readonly IFeedService FeedService;

        /// <summary>
        /// The constructor builds the three collections before opening the friends tab, because
        /// that first load already uses ItemsAmigos.
        /// </summary>
        public AmigosVM()
        {
            FeedService = DependencyService.Get<IFeedService>();

            IsListaAmigosVazio = false;

            // Each OnLoadMore fetches the page nrPage with the current search text, title-cases
            // the names, links each item back to this view model and then advances nrPage; a failed
            // fetch leaves nrPage as it was.
            ItemsAmigos = new InfiniteScrollCollection<FeedAmizadeDados>
            {
                OnLoadMore = async () =>
                {
                    try
                    {
                        IsBusy = true;

                        List<FeedAmizadeDados> Items = new List<FeedAmizadeDados>();

                        // nrPage is shared by all three tabs, so the page requested here depends
                        // on the most recent load of any tab.
                        Items = await FeedService.GetAmigosAsync(UsuarioApp.dsEmail, nrPage, PageSize, IsBarraPesquisa);

                        for (int i = 0; i < Items.Count(); i++)
                        {
                            // Names are lowercased and then title-cased, so every name shows in
                            // the same casing no matter how it was stored.
                            Items.ElementAt(i).dsNome = AppSettings.myTI.ToTitleCase(Items.ElementAt(i).dsNome.ToLower());

                            Items.ElementAt(i).tlAmigos = this;
                        }

                        nrPage++;

                        IsBusy = false;

                        return Items;
                    }
                    catch
                    {
                        // On failure every loader returns an empty list and leaves nrPage
                        // unchanged, so the next scroll asks for the same page again.
                        IsBusy = false;
                        return new List<FeedAmizadeDados>();
                    }
                }
            };
            // Same paging as the friends loader, but IsBusy is set before the try and cleared
            // after the catch, so it is false on both paths.
            ItemsAmigosRecebidos = new InfiniteScrollCollection<FeedAmizadeDados>
            {
                OnLoadMore = async () =>
                {
                    IsBusy = true;

                    List<FeedAmizadeDados> items = new List<FeedAmizadeDados>();

                    try
                    {
                        items = await FeedService.GetAmigosRecebidosAsync(UsuarioApp.dsEmail, nrPage, PageSize, IsBarraPesquisa);

                        for (int i = 0; i < items.Count(); i++)
                        {
                            items.ElementAt(i).dsNome = AppSettings.myTI.ToTitleCase(items.ElementAt(i).dsNome.ToLower());

                            items.ElementAt(i).tlAmigos = this;
                        }

                        nrPage++;
                    }
                    catch
                    {
                        items = new List<FeedAmizadeDados>();
                    }

                    IsBusy = false;

                    return items;
                }
            };
            // Sent requests use the same pattern as received ones. A failed fetch returns an empty
            // list and leaves nrPage where it was.
            ItemsAmigosEnviados = new InfiniteScrollCollection<FeedAmizadeDados>
            {
                OnLoadMore = async () =>
                {
                    IsBusy = true;

                    List<FeedAmizadeDados> items = new List<FeedAmizadeDados>();

                    try
                    {
                        items = await FeedService.GetAmigosEnviadosAsync(UsuarioApp.dsEmail, nrPage, PageSize, IsBarraPesquisa);

                        for (int i = 0; i < items.Count(); i++)
                        {
                            items.ElementAt(i).dsNome = AppSettings.myTI.ToTitleCase(items.ElementAt(i).dsNome.ToLower());

                            items.ElementAt(i).tlAmigos = this;
                        }

                        nrPage++;
                    }
                    catch
                    {
                        items = new List<FeedAmizadeDados>();
                    }

                    IsBusy = false;

                    return items;
                }
            };

            // Not awaited, so the constructor returns while the friends tab is still loading.
            ActionCarregaTelaAmigos();
        }

        #region Variáveis

        //AMIGOS
        bool _isTabBarraAmigos;
        public bool IsTabBarraAmigos { get { return _isTabBarraAmigos; } set { _isTabBarraAmigos = value; OnPropertyChanged("IsTabBarraAmigos"); } }

        // RECEBIDOS
        bool _isTabBarraRecebidos;
        public bool IsTabBarraRecebidos { get { return _isTabBarraRecebidos; } set { _isTabBarraRecebidos = value; OnPropertyChanged("IsTabBarraRecebidos"); } }

        // ENVIADOS
        bool _isTabBarraEnviados;
        public bool IsTabBarraEnviados { get { return _isTabBarraEnviados; } set { _isTabBarraEnviados = value; OnPropertyChanged("IsTabBarraEnviados"); } }

        //AMIGOS
        bool _isStackAmigos;
        public bool IsStackAmigos { get { return _isStackAmigos; } set { _isStackAmigos = value; OnPropertyChanged("IsStackAmigos"); } }

        // RECEBIDOS
        bool _isStackRecebidos;
        public bool IsStackRecebidos { get { return _isStackRecebidos; } set { _isStackRecebidos = value; OnPropertyChanged("IsStackRecebidos"); } }

        // ENVIADOS
        bool _isStackEnviados;
        public bool IsStackEnviados { get { return _isStackEnviados; } set { _isStackEnviados = value; OnPropertyChanged("IsStackEnviados"); } }

        //var para paginação
        const int PageSize = 20;
        /// <summary>
        /// This is the next page to request. A tab load sets it to 1 after fetching page 0, and
        /// each successful scroll raises it by one. For example, after a load and two scrolls it is
        /// 3, and opening another tab starts again from 0.
        /// </summary>
        int nrPage;

        /// <summary>
        /// Counts the tab loads and searches; a load that a newer one has overtaken adds nothing.
        /// </summary>
        int nrCarga;

        /// <summary>
        /// Only ItemsAmigos has a notifying setter. The other two collections are fixed for the
        /// life of the view model.
        /// </summary>
        InfiniteScrollCollection<FeedAmizadeDados> _itemsAmigos;
        public InfiniteScrollCollection<FeedAmizadeDados> ItemsAmigos { get { return _itemsAmigos; } set { _itemsAmigos = value; OnPropertyChanged("ItemsAmigos"); } }
        public InfiniteScrollCollection<FeedAmizadeDados> ItemsAmigosRecebidos { get; }
        public InfiniteScrollCollection<FeedAmizadeDados> ItemsAmigosEnviados { get; }

        bool _isListaAmigosVazio;
        /// <summary>
        /// Shared by the three tabs, so it reflects whichever Inicializa method finished last.
        /// </summary>
        public bool IsListaAmigosVazio { get { return _isListaAmigosVazio; } set { _isListaAmigosVazio = value; OnPropertyChanged("IsListaAmigosVazio"); } }

        //recarregar a lista
        bool isRecarregando;
        /// <summary>
        /// True while one of the CmdAtualiza refresh commands is waiting for its reload.
        /// </summary>
        public bool IsRecarregando { get { return isRecarregando; } set { isRecarregando = value; OnPropertyChanged("IsRecarregando"); } }

        string isBarraPesquisa;
        /// <summary>
        /// Setting the search text reloads the tab that is visible, so every keystroke refetches
        /// from page 0; only the newest of these loads fills the list.
        /// </summary>
        public string IsBarraPesquisa { get { return isBarraPesquisa; } set { isBarraPesquisa = value; ActionPesquisaAmigos(); } }
        #endregion

        #region Metodos

        /// <summary>
        /// The whole body is inside the try with an empty catch. If the fetch fails, the list stays
        /// cleared and IsListaAmigosVazio keeps its old value.
        /// </summary>
        public async Task InicializaAmigos()
        {
            // Stamps this load. Any load or search started later raises nrCarga and makes this
            // stamp stale.
            var carga = ++nrCarga;
            try
            {
                ItemsAmigos.Clear();

                await ItemsAmigos.OnLoadMore();
                // Reset after the awaited loader call, so the fetch below always asks for page 0,
                // whatever that call left nrPage at.
                nrPage = 0;
                List<FeedAmizadeDados> items = new List<FeedAmizadeDados>();

                items = await FeedService.GetAmigosAsync(UsuarioApp.dsEmail, nrPage, PageSize, IsBarraPesquisa);
                // Example: typing "a" starts a load with carga 1, and typing "ab" starts one with
                // carga 2. When the first fetch returns, nrCarga is 2, so it returns without
                // adding and only the "ab" results fill the list.
                if (carga != nrCarga)
                {
                    return;
                }

                for (int i = 0; i < items.Count(); i++)
                {
                    items.ElementAt(i).dsNome = AppSettings.myTI.ToTitleCase(items.ElementAt(i).dsNome.ToLower());

                    items.ElementAt(i).tlAmigos = this;
                }

                // The next scroll then asks for page 1.
                nrPage = 1;

                ItemsAmigos.AddRange(items);

                if (items.Count() == 0)
                {
                    IsListaAmigosVazio = true;
                }
                else
                {
                    IsListaAmigosVazio = false;
                }
            }
            catch
            {
              
            }
        }

        /// <summary>
        /// Unlike InicializaAmigos, the clear and the loader call run outside the try, and a failed
        /// fetch still reaches AddRange with an empty list.
        /// </summary>
        public async Task InicializaAmigosRecebidos()
        {
            // Shares the nrCarga counter with the other tabs, so a load on any tab makes an older
            // load here stale.
            var carga = ++nrCarga;
            ItemsAmigosRecebidos.Clear();
            await ItemsAmigosRecebidos.OnLoadMore();
            nrPage = 0;
            List<FeedAmizadeDados> items = new List<FeedAmizadeDados>();

            try
            {
                items = await FeedService.GetAmigosRecebidosAsync(UsuarioApp.dsEmail, nrPage, PageSize, IsBarraPesquisa);
                // A stale load returns before AddRange, so it neither adds items nor changes the
                // empty-list flag.
                if (carga != nrCarga)
                {
                    return;
                }

                for (int i = 0; i < items.Count(); i++)
                {
                    items.ElementAt(i).dsNome = AppSettings.myTI.ToTitleCase(items.ElementAt(i).dsNome.ToLower());

                    items.ElementAt(i).tlAmigos = this;
                }

                // Set only when page 0 came, so after a failed fetch the next load asks for it.
                nrPage = 1;
            }
            catch
            {

            }

            // Also reached after a failed fetch. The empty list adds nothing and sets
            // IsListaAmigosVazio to true.
            ItemsAmigosRecebidos.AddRange(items);

            if (items.Count() == 0)
            {
                IsListaAmigosVazio = true;
            }
            else
            {
                IsListaAmigosVazio = false;
            }
        }

        /// <summary>
        /// Mirrors InicializaAmigosRecebidos for sent requests, including the stale check and the
        /// empty list after a failure.
        /// </summary>
        public async Task InicializaAmigosEnviados()
        {
            var carga = ++nrCarga;
            ItemsAmigosEnviados.Clear();
            await ItemsAmigosEnviados.OnLoadMore();
            nrPage = 0;
            List<FeedAmizadeDados> items = new List<FeedAmizadeDados>();

            try
            {
                items = await FeedService.GetAmigosEnviadosAsync(UsuarioApp.dsEmail, nrPage, PageSize, IsBarraPesquisa);
                if (carga != nrCarga)
                {
                    return;
                }

                for (int i = 0; i < items.Count(); i++)
                {
                    items.ElementAt(i).dsNome = AppSettings.myTI.ToTitleCase(items.ElementAt(i).dsNome.ToLower());

                    items.ElementAt(i).tlAmigos = this;
                }

                // Reached only when page 0 arrived, so after a failure the next load asks for page
                // 0 again.
                nrPage = 1;
            }
            catch
            {

            }

            // After a failure items is empty, so this adds nothing and the flag below is set to
            // true.
            ItemsAmigosEnviados.AddRange(items);

            if (items.Count() == 0)
            {
                IsListaAmigosVazio = true;
            }
            else
            {
                IsListaAmigosVazio = false;
            }
        }

        //CMD PARA ESCANEAR QR DO AMIGO
        public async void ActionEscanearQrAmigo()
        {
            try
            {
                // Reads a QR code with the camera. An empty result skips the lookup and the post,
                // and no message is shown.
                CameraServices CameraServices = new CameraServices();

                var result = await CameraServices.LerQRCode();

                if (result != "")
                {
                    // instancia classe e adiciona novo amigo
                    var m = new FeedAmizade
                    {
                        dsEmailParticipante = UsuarioApp.dsEmail, // MEU EMAIL
                        dsEmailParticipanteAmigo = await FeedService.GetEmailAmigoPassaporteAsync(result), // EMAIL DO AMIGO VIA QR
                        flAceito = "Sim",
                        flRemovido = "Não",
                        dtSolicitacao = DateTime.Now,
                        dtAceite = DateTime.Now
                    };

                    // The new friendship is created already accepted, with both dates set to now.
                    // The scanned code is turned into the friend's email by a service lookup
                    // first.
                    if (await FeedService.PostAmigoPassaporteAsync(m))
                    {
                        await DialogServices.MostrarMensagem("", "Amigo adicionado com sucesso !!");

                        // The list is reloaded only when the friends tab is visible. The other
                        // tabs are loaded again when the user opens them.
                        if (IsTabBarraAmigos)
                        {
                            await InicializaAmigos();
                        }
                    }
                    else
                    {
                        await DialogServices.MostrarMensagem("", "Este QrCode não pertence a um amigo ou ele já está adicionado !!");
                    }
                }
            }
            catch
            {
                // Any exception, from the camera, the email lookup or the post, ends here and
                // shows the connection error.
                await DialogServices.MostrarErroConexao();
            }
        }

        /// <summary>
        /// Each tab action sets exactly one tab-bar and stack pair to true, which
        /// ActionPesquisaAmigos later uses to choose what to reload.
        /// </summary>
        public async void ActionCarregaTelaAmigos()
        {
            IsTabBarraAmigos = true;
            IsStackAmigos = true;

            IsTabBarraRecebidos = false;
            IsStackRecebidos = false;

            IsTabBarraEnviados = false;
            IsStackEnviados = false;

            await InicializaAmigos();
        }

        public async void ActionCarregaTelaRecebidos()
        {
            IsTabBarraAmigos = false;
            IsStackAmigos = false;

            IsTabBarraRecebidos = true;
            IsStackRecebidos = true;

            IsTabBarraEnviados = false;
            IsStackEnviados = false;

            await InicializaAmigosRecebidos();
        }

        public async void ActionCarregaTelaEnviados()
        {
            IsTabBarraAmigos = false;
            IsStackAmigos = false;

            IsTabBarraRecebidos = false;
            IsStackRecebidos = false;

            IsTabBarraEnviados = true;
            IsStackEnviados = true;

            await InicializaAmigosEnviados();
        }

        /// <summary>
        /// Reloads only the visible tab. If no tab flag is set, nothing is fetched.
        /// </summary>
        public async void ActionPesquisaAmigos()
        {
            if (IsTabBarraAmigos)
            {
                await InicializaAmigos();
            }
            else if (IsTabBarraEnviados)
            {
                await InicializaAmigosEnviados();
            }
            else if (IsTabBarraRecebidos)
            {
                await InicializaAmigosRecebidos();
            }
        }

        #endregion

        #region COMMANDOS

        // CMD ESCANEAR QR DO AMIGO
        public ICommand CmdClickEscanearQrAmigo => new Command(ActionEscanearQrAmigo);

        /// <summary>
        /// Each read builds a new Command around the matching tab action.
        /// </summary>
        public ICommand CmdClickTelaAmigos => new Command(ActionCarregaTelaAmigos);
        public ICommand CmdClickTelaRecebidos => new Command(ActionCarregaTelaRecebidos);
        public ICommand CmdClickTelaEnviados => new Command(ActionCarregaTelaEnviados);

        //CMD RECARREGA A LISTA DE ITENS
        public ICommand CmdAtualizaAmigos => new Command(async () =>
        {
            // IsRecarregando wraps the awaited reload, so it drops to false only after the list
            // has been refilled or the load has failed.
            IsRecarregando = true;

            await InicializaAmigos();

            IsRecarregando = false;
        });
        public ICommand CmdAtualizaAmigosRecebidos => new Command(async () =>
        {
            IsRecarregando = true;

            await InicializaAmigosRecebidos();

            IsRecarregando = false;
        });
        public ICommand CmdAtualizaAmigosEnviados => new Command(async () =>
        {
            IsRecarregando = true;

            await InicializaAmigosEnviados();

            IsRecarregando = false;
        });

        #endregion

    }
}
