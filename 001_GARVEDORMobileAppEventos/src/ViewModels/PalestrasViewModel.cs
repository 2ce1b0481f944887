/*
 * Loads the sessions of the selected event and groups them for a grouped list. GetPalestrasAsync
 * fetches the sessions through IMateriaisService and groups them by tpPalestra, with one
 * PalestrasGroup header for each known type. It title-cases each name, adds each session under its
 * header and sets IsLabelNullVisible when no group exists. RefreshCommand calls the same method in
 * its refresh mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    [Preserve(AllMembers = true)]
    public class PalestrasViewModel : BaseViewModel
    {
        #region Instâncias Interfaces
        readonly IMateriaisService MateriaisService;
        #endregion

        #region variáveis
        private ObservableCollection<PalestrasGroup> _isListPalestras;
        private bool _isLabelNullVisible;
        private bool _isRecarregando;
        #endregion

        #region Propriedades XAML
        public ObservableCollection<PalestrasGroup> IsListPalestras
        {
            get
            {
                return _isListPalestras;
            }
            set
            {
                _isListPalestras = value;
                OnPropertyChanged("IsListPalestras");
            }
        }
        public bool IsLabelNullVisible
        {
            get
            {
                return _isLabelNullVisible;
            }
            set
            {
                _isLabelNullVisible = value;
                OnPropertyChanged("IsLabelNullVisible");
            }
        }
        public bool IsRecarregando
        {
            get
            {
                return _isRecarregando;
            }
            set
            {
                _isRecarregando = value;
                OnPropertyChanged("IsRecarregando");
            }
        }
        #endregion

        #region método construtor
        public PalestrasViewModel()
        {
            MateriaisService = DependencyService.Get<IMateriaisService>();
            IsTitle = "Materiais";
        }
        #endregion

        #region métodos Asyncronos
        /// <summary>
        /// Inicializou true is the first load: IsBusy and IsRecarregando are set, and the finally
        /// block leaves them set. Inicializou false is a refresh: while IsBusy is true it returns
        /// null without loading, and otherwise it loads and clears both flags at the end. Any
        /// exception also makes the method return null.
        /// </summary>
        public async Task<ObservableCollection<PalestrasGroup>> GetPalestrasAsync(bool Inicializou)
        {
            if (!Inicializou)
            {
                if (IsBusy)
                    return null;
            }
            else
            {
                IsBusy = true;
                IsRecarregando = true;
            }

            try
            {
                // The collection is replaced before the request, so the bound list goes empty at
                // once and the setter notifies the view. The groups are then added one by one to
                // this new collection.
                IsListPalestras = new ObservableCollection<PalestrasGroup>();
                List<DadosMobilePalestras> Response = await MateriaisService.GetPalestrasAsync(UsuarioServices.UsuarioApp.idEventoSelecionado);
                // GroupBy keeps the order in which each type first appears. For example, sessions
                // typed PP, PO, PP give a PP group of two followed by a PO group of one.
                var ObjPalestraItems = new ObservableCollection<IGrouping<string, DadosMobilePalestras>>(Response.GroupBy(c => c.tpPalestra).ToList());
                for (int i = 0; i < ObjPalestraItems.Count; i++)
                {
                    // Key "PO" becomes the "Oficinas" header with icon "calendar-alt", and key
                    // "PP" becomes the "Palestras" header with icon "user-tie".
                    if (ObjPalestraItems.ElementAt(i).Key == "PO")
                    {
                        IsListPalestras.Add(new PalestrasGroup(ObjPalestraItems.ElementAt(i).Key, "Oficinas", "calendar-alt"));
                    }
                    else if (ObjPalestraItems.ElementAt(i).Key == "PP")
                    {
                        IsListPalestras.Add(new PalestrasGroup(ObjPalestraItems.ElementAt(i).Key, "Palestras", "user-tie"));
                    }
                    for (int j = 0; j < ObjPalestraItems.ElementAt(i).Count(); j++)
                    {
                        // Each name is lowercased and then passed through
                        // AppSettings.myTI.ToTitleCase, which changes the item in place before it
                        // is added.
                        ObjPalestraItems.ElementAt(i).ElementAt(j).nmPalestra =
                            AppSettings.myTI.ToTitleCase(ObjPalestraItems.ElementAt(i).ElementAt(j).nmPalestra.ToLower());
                        // The session goes into the header whose tpPalestra matches the group key,
                        // found with Where and First.
                        IsListPalestras.Where(z => z.tpPalestra == ObjPalestraItems.ElementAt(i).Key).First().Add(ObjPalestraItems.ElementAt(i).ElementAt(j));
                    }
                }
                // When the event has no sessions, the empty-list label is shown; otherwise it is hidden.
                if(IsListPalestras.Count == 0)
                {
                    IsLabelNullVisible = true;
                }
                else
                {
                    IsLabelNullVisible = false;
                }
                return IsListPalestras;
            }
            catch (Exception ex)
            {
                return null;
            }
            finally
            {
                if (!Inicializou)
                {
                    IsBusy = false;
                    IsRecarregando = false;
                }
            }

        }
        #endregion

        #region Comandos
        public ICommand RefreshCommand
        {
            get
            {
                return new Command(async () => await GetPalestrasAsync(false));
            }
        }
        #endregion
        /// <summary>
        /// Serves as a group header and its rows at once. It derives from ObservableCollection, so
        /// sessions added after the header is in IsListPalestras raise collection change
        /// notifications.
        /// </summary>
        public class PalestrasGroup : ObservableCollection<DadosMobilePalestras> {
            [Preserve(AllMembers = true)]
            public string tpPalestra { get; private set; }
            public string Tipo { get; private set; }
            public string Icon { get; private set; }


            public PalestrasGroup(string p_tpPalestra, string p_Tipo, string p_Icon) : base()
            {
                this.tpPalestra = p_tpPalestra;
                this.Tipo = p_Tipo;
                this.Icon = p_Icon;
            }
            /// <summary>
            /// This constructor fills the collection from source and sets only tpPalestra, leaving
            /// Tipo and Icon null.
            /// </summary>
            public PalestrasGroup(string p_tpPalestra, IEnumerable<DadosMobilePalestras> source) : base(source)
            {
                this.tpPalestra = p_tpPalestra;
            }

        }
    }

}
