/*
 * Holds strings for data binding; only dsOficina notifies bound views when it changes, so later
 * changes to the other properties don't refresh the screen.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Models.HomeLogado
{
    [Preserve(AllMembers = true)]
    public class DadosEventoHome : BindableObject
    {
        public string urlFotoParticipante { get; set; }        
        public string dsProximaAtividade { get; set; }
        public string urlLogoEvento { get; set; }
        public string urlTransmissao { get; set; }    
        string _isDadosDadosMobile;
        public string dsOficina
        {
            get
            {
                return _isDadosDadosMobile;
            }
            set
            {
                _isDadosDadosMobile = value;
                // The name is a literal, so renaming the property without changing this text stops
                // bound views from updating.
                OnPropertyChanged("dsOficina");
            }
        }

    }
}
