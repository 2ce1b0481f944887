/*
 * Backs the events screen, which shows one of three lists. When logged in, it shows either the
 * user's own events or the must-see events; when logged out, it shows all events. GetEventosAsync
 * picks the list from UsuarioServices.UsuarioApp.flLogado and IstpTela, keeps the raw answer in
 * IsEventosResponse and copies it to IsItemsTela, which the screen binds to. Typing a search
 * filters IsEventosResponse into IsItemsTela, and picking an item opens that event. The tab
 * commands set IstpTela before reloading, and the two colour properties mark the active tab.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    [Preserve(AllMembers = true)]
    public class EventosViewModel : BaseViewModel
    {
        private readonly IEventosService EventosService;

        /// <summary>
        /// IstpTela starts on "meuseventos", so a logged-in user's first load shows their own
        /// events.
        /// </summary>
        public EventosViewModel(TabbedPage TabbedPageLogin, ContentPage PageViewEventos)
        {
            EventosService = DependencyService.Get<IEventosService>();

            IsTitle = "Eventos";
            IsTabbedLogin = TabbedPageLogin;
            IsTabbedEventos = PageViewEventos;
            IstpTela = "meuseventos";
        }
        
        /// <summary>
        /// Holds the unfiltered result of the last load. The search always filters from this list,
        /// not from what is on screen.
        /// </summary>
        private List<Evento> isEventosResponse;
        public List<Evento> IsEventosResponse
        {
            get
            {
                return isEventosResponse;
            }
            set
            {
                isEventosResponse = value;
                OnPropertyChanged("IsEventosResponse");
            }
        }

        private ObservableCollection<Evento> isItemsTela;
        public ObservableCollection<Evento> IsItemsTela
        {
            get
            {
                return isItemsTela;
            }
            set
            {
                isItemsTela = value;
                OnPropertyChanged("IsItemsTela");
            }
        }

        private TabbedPage isTabbedLogin;
        public TabbedPage IsTabbedLogin
        {
            get
            {
                return isTabbedLogin;
            }
            set
            {
                isTabbedLogin = value;
                OnPropertyChanged("IsTabbedLogin");
            }
        }

        private ContentPage _isTabbedEventos;
        public ContentPage IsTabbedEventos
        {
            get
            {
                return _isTabbedEventos;
            }
            set
            {
                _isTabbedEventos = value;
                OnPropertyChanged("IsTabbedEventos");
            }
        }

        /// <summary>
        /// The setter raises no change notification. Instead it refilters at once, so each change
        /// of the search text updates IsItemsTela.
        /// </summary>
        string isTextSearch;
        public string IsTextSearch
        {
            get { return isTextSearch; }
            set
            {
                isTextSearch = value;
                ActionAtualizaLista();
            }
        }

        /// <summary>
        /// Guards against opening an event twice. Once set, further selections do nothing until
        /// something sets it back to false.
        /// </summary>
        public bool AbriuEvento { get; set; }

        private Evento _selectedEvento { get; set; }
        public Evento SelectedEvento
        {
            get { return _selectedEvento; }
            // Only a change to a non-null item opens an event. Picking the same item again, or
            // clearing the selection, does nothing.
            set
            {
                if (_selectedEvento != value)
                {
                    _selectedEvento = value;
                    if (_selectedEvento != null)
                    {
                        HandleSelectedItemEvento();
                    }
                }
            }
        }

        private void HandleSelectedItemEvento()
        {
            if (!AbriuEvento)
            {
                AbriuEvento = true;
                // The selected event opens itself and is passed this view model.
                SelectedEvento.ActionAbrirEvento(SelectedEvento, this);
            }
        }

        bool isListaVazia;
        public bool IsListaVazia
        {
            get { return isListaVazia; }
            set
            {
                isListaVazia = value;
                OnPropertyChanged("IsListaVazia");
            }
        }

        bool isFlLogado;
        public bool IsFlLogado
        {
            get { return isFlLogado; }
            set
            {
                isFlLogado = value;
                OnPropertyChanged("IsFlLogado");
            }
        }

        bool isRecarregando;
        public bool IsRecarregando
        {
            get { return isRecarregando; }
            set
            {
                isRecarregando = value;
                OnPropertyChanged("IsRecarregando");
            }
        }

        private Color _isColorMeusEventos;
        public Color IsColorMeusEventos
        {
            get { return _isColorMeusEventos; }
            set
            {
                _isColorMeusEventos = value;
                OnPropertyChanged("IsColorMeusEventos");
            }
        }

        private Color _isColorImperdiveis;
        public Color IsColorImperdiveis
        {
            get { return _isColorImperdiveis; }
            set
            {
                _isColorImperdiveis = value;
                OnPropertyChanged("IsColorImperdiveis");
            }
        }

        private string _istpTela;
        public string IstpTela
        {
            get { return _istpTela; }
            set
            {
                _istpTela = value;
                OnPropertyChanged("IstpTela");
            }
        }      

        /// <summary>
        /// Inicializou true lets the load start even when IsBusy is already set; false drops the
        /// call while another load runs. Each branch clears IsBusy in finally. A failure is
        /// swallowed without a message and leaves the previous items on screen.
        /// </summary>
        public async void GetEventosAsync(bool Inicializou)
        {
            if (!Inicializou && IsBusy)
            {
                return;
            }

            IsBusy = true;

            if (UsuarioServices.UsuarioApp.flLogado)
            {
                IsFlLogado = true;

                if (IstpTela == "meuseventos")
                {
                    // #990000 marks the active tab and #9ea09f the inactive one. The imperdiveis
                    // branch swaps them.
                    IsColorMeusEventos = Color.FromHex("#990000");
                    IsColorImperdiveis = Color.FromHex("#9ea09f");

                    try
                    {
                        var response = await EventosService.GetMeusEventosAsync();
                        // A null answer becomes an empty list, which then sets IsListaVazia to
                        // true.
                        IsEventosResponse = response ?? new List<Evento>();

                        if (IsEventosResponse != null)
                        {
                            // Only this tab sets the empty flag, and a list with events clears
                            // it; the "imperdiveis" branch clears it before loading.
                            if (IsEventosResponse.Count() == 0)
                            {
                                IsListaVazia = true;
                            }
                            else
                            {
                                IsListaVazia = false;
                                for (int i = 0; i < IsEventosResponse.Count(); i++)
                                {
                                    // Own events and the logged-out list get the login tabbed
                                    // page. Must-see events get the events content page instead.
                                    IsEventosResponse.ElementAt(i).TabbedPageLogin = IsTabbedLogin;
                                }
                            }           

                            IsItemsTela = new ObservableCollection<Evento>(IsEventosResponse);
                        }

                    }
                    catch
                    {
                        IsBusy = false;                        
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
                else if (IstpTela == "imperdiveis")
                {
                    // The must-see tab clears the empty-list state before loading and never sets
                    // it, even when no events come back.
                    IsListaVazia = false;
                    IsColorMeusEventos = Color.FromHex("#9ea09f");
                    IsColorImperdiveis = Color.FromHex("#990000");

                    try
                    {
                        var response = await EventosService.GetEventosImperdiveisAsync();
                        IsEventosResponse = response ?? new List<Evento>();

                        if (IsEventosResponse != null)
                        {                           
                            for (int i = 0; i < IsEventosResponse.Count(); i++)
                            {
                                // Each must-see event gets the events page passed to the
                                // constructor.
                                IsEventosResponse.ElementAt(i).TabbedPageEventos = IsTabbedEventos;
                            }

                            IsItemsTela = new ObservableCollection<Evento>(IsEventosResponse);
                        }
                    }                    
                    catch
                    {
                        IsBusy = false;                        
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
            }
            else 
            {
                // The logged-out branch ignores IstpTela and leaves IsListaVazia as it was.
                IsFlLogado = false;

                try
                {
                    var response = await EventosService.GetEventosAsync();
                    IsEventosResponse = response ?? new List<Evento>();

                    if (IsEventosResponse != null)
                    {   
                        if (IsEventosResponse.Count() != 0)
                        {
                            for (int i = 0; i < IsEventosResponse.Count(); i++)
                            {
                                IsEventosResponse.ElementAt(i).TabbedPageLogin = IsTabbedLogin;
                            }
                        }

                        IsItemsTela = new ObservableCollection<Evento>(IsEventosResponse);
                    }
                }                
                catch
                {
                    IsBusy = false;                    
                    return;
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Filtering is skipped while a load runs. The match is a lower-cased substring test on the
        /// event name; for example, the search "semi" keeps "Seminário Regional" and "SEMINÁRIO"
        /// but not "Encontro". An empty search keeps every event.
        /// </summary>
        public void ActionAtualizaLista()
        {
            if (!IsBusy)
            {
                var response = from Li in IsEventosResponse ?? new List<Evento>()
                               where Li.nmEvento.ToLower().Contains(isTextSearch.ToLower())
                               select Li;

                IsItemsTela = new ObservableCollection<Evento>(response);
            }
        }

        public void ActionDeslogar()
        {   
            UsuarioServices.DeslogarUsuario();
        }

        /// <summary>
        /// Switching tabs sets IstpTela first, because GetEventosAsync reads it to choose the
        /// request. A switch made while busy changes the tab name but loads nothing.
        /// </summary>
        public ICommand CmdTelaMeusEventos => new Command(() =>
        {
            IstpTela = "meuseventos";
            GetEventosAsync(false);
        });

        public ICommand CmdTelaImperdiveis => new Command(() =>
        {
            IstpTela = "imperdiveis";
            GetEventosAsync(false);
        });

        /// <summary>
        /// GetEventosAsync is async void and not awaited. IsRecarregando therefore returns to false
        /// once the load reaches its first await, not when the data arrives.
        /// </summary>
        public ICommand CmdAtualizaTela => new Command(() =>
        {
            IsRecarregando = true;

            GetEventosAsync(false);

            IsRecarregando = false;
        });

        /// <summary>
        /// Logging out only calls UsuarioServices.DeslogarUsuario; this view model changes no page
        /// itself.
        /// </summary>
        public ICommand CmdSair => new Command(ActionDeslogar);

    }
}
