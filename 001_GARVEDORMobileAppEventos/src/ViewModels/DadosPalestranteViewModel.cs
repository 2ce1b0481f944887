/*
 * Holds one Palestrante for a speaker details screen to bind to. The constructor stores the passed
 * speaker through the property, so the change notification for "Palestrante" is raised as soon as
 * the object is built.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    [Preserve(AllMembers = true)]
    public class DadosPalestranteViewModel : BaseViewModel
    {
        #region variáveis
        private Palestrante _palestrante;

        #endregion

        #region Propriedades XAML
        /// <summary>
        /// Every assignment raises the notification, even when the same object is assigned again.
        /// </summary>
        public Palestrante Palestrante
        {
            get
            {
                return _palestrante;
            }
            set
            {
                _palestrante = value;
                OnPropertyChanged("Palestrante");
            }
        }


        #endregion

        #region método construtor
        public DadosPalestranteViewModel(Palestrante p_Palestrante)
        {
            Palestrante = p_Palestrante;
        }
        #endregion
    }
}
