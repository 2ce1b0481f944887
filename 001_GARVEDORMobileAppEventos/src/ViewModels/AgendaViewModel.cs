/*
 * Loads the participant's agenda for the selected event and shapes it for a grouped list: entries
 * are grouped by dtAgenda into OficinasGroup collections, each holding one date.
 * GetAgendaParticipanteAsync marks voucher entries as having no extra details and title-cases
 * every title. RefreshCommand calls it and publishes the result through IsAgendaItems. IsBusy is
 * the guard between loads: a refresh is skipped while a load is running, and only refresh calls
 * clear the flag afterwards.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    /// <summary>
    /// View Model da Agenda
    /// </summary>
	[Xamarin.Forms.Internals.Preserve(AllMembers = true)]
	public class AgendaViewModel : BaseViewModel
    {
        #region Atributos

        /// <summary>
        /// Resolved once in the constructor.
        /// </summary>
        private readonly IAgendaService AgendaService;

        private ObservableCollection<OficinasGroup> isAgendaItems;
        /// <summary>
        /// Raised when the event has no agenda entries; this class only ever sets it to true.
        /// </summary>
        private bool isLabelNullVisible;
        private bool _isRecarregando;

        #endregion

        #region Construtores

        public AgendaViewModel()
        {
            AgendaService = DependencyService.Get<IAgendaService>();
            IsTitle = "Agenda";
        }

        #endregion

        #region Propriedades

        public ObservableCollection<OficinasGroup> IsAgendaItems
        {
            get => isAgendaItems;
            set
            {
                isAgendaItems = value;
                OnPropertyChanged("IsAgendaItems");
            }
        }

        public bool IsLabelNullVisible
        {
            get => isLabelNullVisible;
            set
            {
                isLabelNullVisible = value;
                OnPropertyChanged("IsLabelNullVisible");
            }
        }

        public bool IsRecarregando
        {
            get => _isRecarregando;
            set
            {
                _isRecarregando = value;
                OnPropertyChanged("IsRecarregando");
            }
        }

        #endregion

        #region Coleções

        /// <summary>
        /// Returns the grouped agenda, or null when the call is skipped or fails. With Inicializou
        /// true the busy check is bypassed and the finally block leaves IsBusy and IsRecarregando
        /// as they are, so clearing them falls to the caller of the initial load.
        /// </summary>
        public async Task<ObservableCollection<OficinasGroup>> GetAgendaParticipanteAsync(bool Inicializou)
        {
            if (Inicializou == false && IsBusy == true)
            {
                return null;
            }

            IsBusy = true;

            try
            {
                // GroupBy keeps groups in the order their first entry arrives, and entries inside
                // a group keep the service's order.
                ObservableCollection<IGrouping<DateTime, DadosAgendaParticipante>> AgendaGroup =
                    new ObservableCollection<IGrouping<DateTime, DadosAgendaParticipante>>((await AgendaService.GetAgendaParticipanteAsync(UsuarioServices.UsuarioApp.idEventoSelecionado)).GroupBy(c => c.dtAgenda).ToList());

                ObservableCollection<OficinasGroup> agendaParticipante = new ObservableCollection<OficinasGroup>();

                // Group i and its OficinasGroup share index i, which is why ElementAt(i) on both
                // collections refers to the same date.
                for (int i = 0; i < AgendaGroup.Count(); ++i)
                {
                    agendaParticipante.Add(new OficinasGroup(AgendaGroup.ElementAt(i).Key));

                    for (int x = 0; x < AgendaGroup.ElementAt(i).Count(); ++x)
                    {
                        agendaParticipante.ElementAt(i).Add(AgendaGroup.ElementAt(i).ElementAt(x));

                        // Entries of type VOUCHER get flMaisDetalhes false; every other type gets
                        // true.
                        if(agendaParticipante.ElementAt(i).ElementAt(x).tpAgenda == "VOUCHER")
                        {
                            agendaParticipante.ElementAt(i).ElementAt(x).flMaisDetalhes = false;
                        }
                        else
                        {
                            agendaParticipante.ElementAt(i).ElementAt(x).flMaisDetalhes = true;
                        }

                        // Lowercasing first lets ToTitleCase act on all-capital text: "OFICINA DE
                        // ARTE" becomes "Oficina De Arte". A null title throws here and the whole
                        // load falls to the catch.
                        agendaParticipante.ElementAt(i).ElementAt(x).dsTitulo = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(agendaParticipante.ElementAt(i).ElementAt(x).dsTitulo.ToLower());
                    }
                }

                // No groups means the service returned no entries at all.
                if (AgendaGroup.Count() == 0)
                {
                    IsLabelNullVisible = true;
                }

                return agendaParticipante;
            }
            catch
            {
                // Any failure, whether from the connection or the data, shows the connection error
                // dialog and yields null.
                await DialogServices.MostrarErroConexao();
                return null;
            }
            finally
            {
                if (Inicializou == false)
                {
                    IsBusy = false;
                    IsRecarregando = false;
                }
            }
        }

        #endregion

        #region Commands

        public ICommand RefreshCommand
        {
            get => new Command(async () =>
            {
                // A skipped or failed reload keeps the items on screen.
                IsAgendaItems = await GetAgendaParticipanteAsync(false) ?? IsAgendaItems;
            });
        }

        #endregion

        #region Classes

        /// <summary>
        /// One date group of agenda entries; Data holds the dtAgenda value every entry in it
        /// shares.
        /// </summary>
        public class OficinasGroup : ObservableCollection<DadosAgendaParticipante>
        {
            [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
            public DateTime Data { get; private set; }
            public OficinasGroup(DateTime data) : base()
            {
                Data = data;
            }
            public OficinasGroup(DateTime data, IEnumerable<DadosAgendaParticipante> source) : base(source)
            {
                Data = data;
            }
        }

        #endregion
    }
}
