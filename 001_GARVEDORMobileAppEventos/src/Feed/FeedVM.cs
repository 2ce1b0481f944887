/*
 * Drives a paged feed for the event selected in UsuarioServices.UsuarioApp. InicializaFeed resets
 * the page counter and loads the first page, and the InfiniteScrollCollection's OnLoadMore fetches
 * each later page through GetFeedAsync. Both paths set each item's like color from whether the
 * user liked it before the item reaches the list. nrPage is shared by both paths, so
 * InicializaFeed must run before any load-more call for paging to start at page 0. RefreshFeed
 * empties the list and starts again, and CmdClickPublicar opens the publish popup.
 */
using MvvmHelpers;
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.Views;
using Plugin.DeviceInfo;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Extended;

namespace GARVEDOR.MobileApp.Eventos.Feed
{
    /// <summary>
    /// ViewModel do Feed
    /// </summary>
	[Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class FeedVM : BaseViewModel 
    {
        #region Atributos

        /// <summary>
        /// Resolved once from DependencyService in the constructor; every page request goes through
        /// it.
        /// </summary>
        private readonly IFeedService FeedService;

        private bool _isFeedVazio;
        /// <summary>
        /// Sent as the page size on every request to the feed service.
        /// </summary>
        public const int PageSize = 10;
        /// <summary>
        /// Index of the last page requested. InicializaFeed sets it to -1, so the increment in
        /// GetFeedAsync makes the first request page 0, the next page 1, and so on.
        /// </summary>
        public int nrPage;

        private bool _isRefreshingFeed;

        #endregion

        #region Construtores

        public FeedVM()
        {
            FeedService = DependencyService.Get<IFeedService>();

            // OnLoadMore runs each time the collection wants another page; it only returns items,
            // with their like color already set.
            ItemsFeed = new InfiniteScrollCollection<FeedItem>
            {
                OnLoadMore = async () => 
                {
                    // load the next page; a failed request adds nothing
                    var Feeds = await GetFeedAsync(false);
                    if (Feeds == null)
                    {
                        return new List<FeedItem>();
                    }

                    foreach (FeedItem f in Feeds)
                    {
                        // Liked items get one color and the rest another, the same rule
                        // InicializaFeed applies, so the like button looks alike on every page.
                        if (f.IsCurtiu == true)
                        {
                            f.IsCorCurtir = Color.FromHex("#77abff");
                        }
                        else
                        {
                            f.IsCorCurtir = Color.FromHex("#990000");
                        }
                    }

                    // return the items that need to be added: LoadMoreAsync adds them
                    return Feeds;
                }
            };
        }

        #endregion

        #region Propriedades

        public InfiniteScrollCollection<FeedItem> ItemsFeed { get; }

        public bool IsFeedVazio
        {
            get => _isFeedVazio;
            set
            {
                _isFeedVazio = value;
                OnPropertyChanged("IsFeedVazio");
            }
        }

        public bool IsRefreshingFeed
        {
            get => _isRefreshingFeed;
            set
            {
                _isRefreshingFeed = value;
                OnPropertyChanged("IsRefreshingFeed");
            }
        }

        #endregion

        #region Coleções

        /// <summary>
        /// Starts the feed from page 0 by setting nrPage to -1 before the first request. It is
        /// async void, so callers cannot await it, and any exception inside ends in the empty
        /// catch.
        /// </summary>
        public async void InicializaFeed()
        {
            nrPage = -1;
            try
            {
                //Pegar as 10 primeiras Noticias
                List<FeedItem> Feed = new List<FeedItem>();
                Feed = await GetFeedAsync(true);

                foreach (FeedItem f in Feed)
                {
                    if(f.IsCurtiu == true)
                    {
                        f.IsCorCurtir = Color.FromHex("#77abff");
                    }
                    else
                    {
                        f.IsCorCurtir = Color.FromHex("#990000");
                    }    
                }

                // Appends rather than replaces, so a caller wanting a fresh list clears ItemsFeed
                // first, as RefreshFeed does.
                ItemsFeed.AddRange(Feed);
                // Set only from the first page: an empty first page marks the whole feed empty.
                IsFeedVazio = Feed.Count == 0;
            }
            catch
            {
                //ignorar
            }
        }      

        /// <summary>
        /// Increments nrPage before each request, so every call asks for the next page; returns
        /// null when the service call throws, and then the same page is asked for again.
        /// </summary>
        public async Task<List<FeedItem>> GetFeedAsync(bool Inicializou)
        {
            try
            {
                // The page index goes back when the request fails, so a failed page is asked for
                // again on the next call.
                nrPage++;
                List<FeedItem> Feed = await FeedService.GetFeedAsync(UsuarioServices.UsuarioApp.idEventoSelecionado, nrPage, PageSize);

                return Feed;
            }
            catch
            {
                nrPage--;
                return null;
            }
        }

        /// <summary>
        /// Opens the publish form as a popup and hands it this view model.
        /// </summary>
        public async void ActionPublicar()
        {
            await PopupNavigation.Instance.PushAsync(new FrmPublicar(this));
        }

        #endregion

        #region Commads

        public ICommand CmdClickPublicar
        {
            // Each read of the property builds a new Command bound to ActionPublicar.
            get => new Command(ActionPublicar);
        }
       
        public ICommand RefreshFeed
        {
            // The list is cleared before InicializaFeed resets nrPage, so the reload starts again
            // at page 0 instead of appending after the old pages.
            get => new Command(() =>
            {
                IsRefreshingFeed = true;
                ItemsFeed.Clear();
                InicializaFeed();
                IsRefreshingFeed = false;
            });
        }

        #endregion
    }
}
