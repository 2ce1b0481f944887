/*
 * Fetches one workshop or talk by the id given to the constructor and title-cases its name and
 * room before handing it back. GetOficinaAsync and GetPalestraAsync follow the same steps and
 * differ only in the AgendaService call. Both use IsBusy, so while one runs, a call to either
 * returns null.
 */
using MvvmHelpers;
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    /// <summary>
    /// ViewModel da Oficina
    /// </summary>
	[Xamarin.Forms.Internals.Preserve(AllMembers = true)]
	public class OficinaViewModel : BaseViewModel
    {
        #region Atributos

        /// <summary>
        /// Resolved once in the constructor; both fetch methods use it.
        /// </summary>
        private readonly IAgendaService AgendaService;

        private Oficina _isOficina;

        /// <summary>
        /// Id sent to both service calls; its public setter lets it change after construction.
        /// </summary>
        public int idOficina { get; set; }

        #endregion

        #region Construtores

        public OficinaViewModel(int p_idOficina)
        {
            AgendaService = DependencyService.Get<IAgendaService>();
            idOficina = p_idOficina;
        }

        #endregion

        #region Propriedades

        public Oficina IsOficina
        {
            get => _isOficina;
            set
            {
                _isOficina = value;
                OnPropertyChanged("IsOficina");
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Returns null both when busy and when anything throws, including a null name or room, so
        /// null covers a skip as well as a failure.
        /// </summary>
        public async Task<Oficina> GetOficinaAsync()
        {
            if (IsBusy == true)
                return null;

            IsBusy = true;

            try
            {
                Oficina oficina = await AgendaService.GetOficinaAsync(idOficina);

                // Lowercasing first lets ToTitleCase act on all-capital text: "AUDITORIO
                // PRINCIPAL" becomes "Auditorio Principal", using the current culture.
                oficina.nmOficina = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(oficina.nmOficina.ToLower());
                oficina.nmSalao = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(oficina.nmSalao.ToLower());

                return oficina;
            }
            catch
            {
                IsBusy = false;

                return null;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Same steps as GetOficinaAsync, but the data comes from AgendaService.GetPalestraAsync.
        /// </summary>
        public async Task<Oficina> GetPalestraAsync()
        {
            if (IsBusy == true)
                return null;

            IsBusy = true;

            try
            {
                Oficina oficina = await AgendaService.GetPalestraAsync(idOficina);

                oficina.nmOficina = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(oficina.nmOficina.ToLower());
                oficina.nmSalao = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(oficina.nmSalao.ToLower());

                return oficina;
            }
            catch
            {
                IsBusy = false;

                return null;
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion
    }
}
