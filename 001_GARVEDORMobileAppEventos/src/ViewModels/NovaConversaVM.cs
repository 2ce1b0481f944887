namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Services;
    using Xamarin.Forms;
    using Xamarin.Forms.Extended;
    using Xamarin.Forms.Internals;
    using Models;
    using System.Linq;

    /// <summary>
    /// Nova conversa vm.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class NovaConversaVM : INotifyPropertyChanged
    {
        /// <summary>
        /// The same page size is used by the infinite-scroll loader and by the reset in
        /// InicializaAmigos.
        /// </summary>
        private const int PageSize = 20;

        int nrPage;

        /// <summary>
        /// My ti.
        /// </summary>
        public TextInfo myTI { get; set; } = new CultureInfo("pt-BR", false).TextInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:NP.MobileApp.Eventos.ViewModels.NovaConversaVM"/> class.
        /// </summary>
        public NovaConversaVM()
        {
            IsListaAmigosVazio = false;
            ItemsAmigos = new InfiniteScrollCollection<FeedAmizadeDados>
            {
                OnLoadMore = async () =>
                {
			        // If the request fails, the page comes back empty and nrPage stays, so the next
			        // scroll asks for the same page.
			        IsBusy = true;
			        var items = new List<FeedAmizadeDados>();
			        try
			        {
				        // A null search text is sent as an empty p_pesquisa.
				        items = await JsonServices.GetAsyncSecure<List<FeedAmizadeDados>>(AppSettings.WebApiUrl, "/np/eventos/api/feedamizade/Get/" + Uri.EscapeDataString(UsuarioServices.UsuarioApp.dsEmail ?? string.Empty) + "/" + nrPage.ToString() + "/" + PageSize.ToString() + "?p_pesquisa=" + Uri.EscapeDataString(IsBarraPesquisa ?? string.Empty), UsuarioServices.UsuarioApp.token_type, UsuarioServices.UsuarioApp.access_token);
				        for (int x = 0; x < items.Count(); x++)
				        {
					        // A null dsNome counts as empty. Example: "ALL CAPS NAME" becomes "All
					        // Caps Name".
					        items.ElementAt(x).dsNome = myTI.ToTitleCase((items.ElementAt(x).dsNome ?? string.Empty).ToLower());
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

            // ActionPesquisaAmigos is async void, so the first load finishes after the constructor
            // returns.
            ActionPesquisaAmigos();
        }

        /// <summary>
        /// Occurs when property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the property changed event.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Gets the resultados.
        /// </summary>
        /// <value>The resultados.</value>
        public InfiniteScrollCollection<FeedAmizadeDados> ItemsAmigos { get; }

        /// <summary>
        /// Gets the items amigos recebidos.
        /// </summary>
        /// <value>The items amigos recebidos.</value>
        public InfiniteScrollCollection<FeedAmizadeDados> ItemsAmigosRecebidos { get; }

        /// <summary>
        /// Gets the items amigos enviados.
        /// </summary>
        /// <value>The items amigos enviados.</value>
        public InfiniteScrollCollection<FeedAmizadeDados> ItemsAmigosEnviados { get; }

        bool _isBusy;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is busy.
        /// </summary>
        /// <value><c>true</c> if this instance is busy; otherwise, <c>false</c>.</value>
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

        bool _isListaAmigosVazio;

        /// <summary>
        /// Gets a value indicating whether this instance is Lista Amigos Vazio.
        /// </summary>
        /// <value><c>true</c> if this instance is Lista Amigos Vazio; otherwise, <c>false</c>.</value>
        public bool IsListaAmigosVazio
        {
            get
            {
                return _isListaAmigosVazio;
            }
            set
            {
                _isListaAmigosVazio = value;
                OnPropertyChanged("IsListaAmigosVazio");
            }
        }

		bool isRecarregando;

		/// <summary>
		/// Gets or sets a value indicating whether this instance is recarregando.
		/// </summary>
		/// <value><c>true</c> if this instance is recarregando; otherwise, <c>false</c>.</value>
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

        FeedAmizadeDados _selectedAmigo { get; set; }
        /// <summary>
        /// Gets or sets the selected amigo.
        /// </summary>
        /// <value>The selected amigo.</value>
        public FeedAmizadeDados SelectedAmigo
        {
            get
            {
                return _selectedAmigo;
            }
            set
            {
                // Reselecting the same friend does nothing, and clearing the selection to null
                // does not open a conversation. No property change is raised.
                if (_selectedAmigo != value)
                {
                    _selectedAmigo = value;
                    if (_selectedAmigo != null)
                    {
                        HandleSelectedItemConversa();
                    }
                }
            }
        }
        private void HandleSelectedItemConversa()
        {
            SelectedAmigo.ActionNovaConversa(SelectedAmigo);
        }

        string isBarraPesquisa;

        /// <summary>
        /// Counts the searches; a search that a newer one has overtaken adds nothing.
        /// </summary>
        int nrCarga;

        /// <summary>
        /// Gets or sets the is busca.
        /// </summary>
        /// <value>The is busca.</value>
        public string IsBarraPesquisa
        {
            get
            {
                return isBarraPesquisa;
            }
            set
            {
                isBarraPesquisa = value;
                ActionPesquisaAmigos();
            }
        }

        /// <summary>
        /// Actions the pesquisa amigos.
        /// </summary>
        public async void ActionPesquisaAmigos()
        {
            await InicializaAmigos();
        }

        /// <summary>
        /// Inicializa Amigos.
        /// </summary>
        public async Task InicializaAmigos()
        {
            // Calling OnLoadMore directly does not add its result to ItemsAmigos. Only the page 0
            // list fetched below is added.
            var carga = ++nrCarga;
            ItemsAmigos.Clear();
            await ItemsAmigos.OnLoadMore();
            // The page counter resets so the first page is fetched directly, whatever OnLoadMore
            // has advanced it to.
            nrPage = 0;
            var items = new List<FeedAmizadeDados>();
            try
            {
                items = await JsonServices.GetAsyncSecure<List<FeedAmizadeDados>>(AppSettings.WebApiUrl, "/np/eventos/api/feedamizade/Get/" + Uri.EscapeDataString(UsuarioServices.UsuarioApp.dsEmail ?? string.Empty) + "/" + nrPage.ToString() + "/" + PageSize.ToString() + "?p_pesquisa=" + Uri.EscapeDataString(IsBarraPesquisa ?? string.Empty), UsuarioServices.UsuarioApp.token_type, UsuarioServices.UsuarioApp.access_token);
                if (carga != nrCarga)
                {
                    return;
                }
                for (int x = 0; x < items.Count(); x++)
                {
                    items.ElementAt(x).dsNome = myTI.ToTitleCase(items.ElementAt(x).dsNome.ToLower());
                }
            }
            catch
            {
            }

            // The next scroll-triggered load continues from page 1. With PageSize 20 that is items
            // 21 to 40.
            nrPage = 1;
            ItemsAmigos.AddRange(items);

            // A failed request also leaves items empty, so it shows the empty-list state too.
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
        /// The atualiza amigos command.
        /// </summary>
        public ICommand CmdAtualizaAmigos => new Command(async () =>
        {
			IsRecarregando = true;
			await InicializaAmigos();
			IsRecarregando = false;
		});
    }
}
