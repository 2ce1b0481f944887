/*
 * Loads and shows the materials of one session, which is passed in as a DadosMobilePalestras. The
 * constructor resolves IMateriaisService, sets the title and asks for the storage permission
 * before any load. GetMateriaisPalestra picks the service call from the session type and replaces
 * IsListMateriais with the result. It then sets IsLabelNullVisible and IsListVisible so the view
 * shows either the list or the empty label. RefreshCommand runs the same method in its refresh
 * mode, which clears IsBusy and IsRecarregando at the end.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using static GARVEDOR.MobileApp.Eventos.ViewModels.PalestrasViewModel;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    [Preserve(AllMembers = true)]
    public class MateriaisViewModel : BaseViewModel
    {
        #region Instâncias Interfaces
        readonly IMateriaisService MateriaisService;
        #endregion

        #region variáveis
        private DadosMobilePalestras _isPalestra;
        private ObservableCollection<DadosMobileMateriais> _isListMateriais;
        private bool _isListVisible;
        private bool _isRecarregando;
        private bool _isLabelNullVisible;

        #endregion

        #region Propriedades XAML
        public DadosMobilePalestras IsPalestra
        {
            get
            {
                return _isPalestra;
            }
            set
            {
                _isPalestra = value;
                OnPropertyChanged("IsPalestra");

            }
        }
        public ObservableCollection<DadosMobileMateriais> IsListMateriais
        {
            get
            {
                return _isListMateriais;
            }
            set
            {
                _isListMateriais = value;
                OnPropertyChanged("IsListMateriais");
            }
        }
        public bool IsListVisible
        {
            get
            {
                return _isListVisible;
            }
            set
            {
                _isListVisible = value;
                OnPropertyChanged("IsListVisible");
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

        #endregion

        #region método construtor
        public MateriaisViewModel(DadosMobilePalestras p_Palestra)
        {
            MateriaisService = DependencyService.Get<IMateriaisService>();
            IsTitle = "Materiais";
            PermissaoServices ObjPermissao = new PermissaoServices();
            // PermissaoServices is given the key "armazenamento"; the result of the request is not
            // read here.
            ObjPermissao.PedirPermissao("armazenamento");
            IsPalestra = p_Palestra;
        }
        #endregion

        #region métodos Asyncronos
        /// <summary>
        /// Inicializou true is the first load: IsBusy is set, and the finally block leaves both
        /// flags as they are. Inicializou false is a refresh: while IsBusy is true it returns null
        /// at once without loading. Otherwise it loads without setting IsBusy and clears IsBusy and
        /// IsRecarregando when done.
        /// </summary>
        public async Task<ObservableCollection<DadosMobileMateriais>> GetMateriaisPalestra(bool Inicializou)
        {
            if (!Inicializou)
            {
                if (IsBusy)
                    return null;
            }
            else
            {
                IsBusy = true;
            }

            try
            {
                // "PP" sessions read from GetMateriaisPalestra and "PO" sessions from
                // GetMateriaisOficina, both keyed by idPalestra. Any other type gets an empty
                // collection, and the visibility flags keep their previous values.
                if (IsPalestra.tpPalestra == "PP")
                {
                    List<DadosMobileMateriais> Response = await MateriaisService.GetMateriaisPalestra(IsPalestra.idPalestra);
                    // The property is replaced with a new collection, so its setter notifies the
                    // view. For example, three items from the service give Count 3, which shows
                    // the list and hides the empty label.
                    IsListMateriais = new ObservableCollection<DadosMobileMateriais>(Response);
                    // Each load shows one of the label and the list and hides the other.
                    if (IsListMateriais.Count == 0)
                    {
                        IsLabelNullVisible = true;
                        IsListVisible = false;
                    }
                    else
                    {
                        IsListVisible = true;
                        IsLabelNullVisible = false;
                    }
                    return IsListMateriais;
                }
                else if (IsPalestra.tpPalestra == "PO")
                {
                    List<DadosMobileMateriais> Response = await MateriaisService.GetMateriaisOficina(IsPalestra.idPalestra);
                    IsListMateriais = new ObservableCollection<DadosMobileMateriais>(Response);
                    if (IsListMateriais.Count == 0)
                    {
                        IsLabelNullVisible = true;
                        IsListVisible = false;
                    }
                    else
                    {
                        IsListVisible = true;
                        IsLabelNullVisible = false;
                    }
                    return IsListMateriais;
                }
                else
                {
                    return new ObservableCollection<DadosMobileMateriais>();
                }
            }
            catch (Exception ex)
            {
                // A failed request returns an empty collection, the same result as an unknown
                // session type, and the user is told.
                await DialogServices.MostrarErroConexao();
                return new ObservableCollection<DadosMobileMateriais>();
            }
            finally
            {
                // Because finally runs after the try or the catch has produced its return value,
                // the flags are cleared on the error path as well.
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
                // Each read builds a new Command whose action uses the refresh mode, so a pull
                // while a load holds IsBusy does nothing.
                return new Command(async () => await GetMateriaisPalestra(false));
            }
        }
        #endregion
    }
}
