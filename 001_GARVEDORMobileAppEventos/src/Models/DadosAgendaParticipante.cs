using System;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    /// <summary>
    /// One item of the participant's agenda: a workshop ("OFICINA"), a talk ("PALESTRA") or a
    /// voucher ("VOUCHER") on the day dtAgenda.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class DadosAgendaParticipante
    {
        public int id { get; set; }
        public string tpAgenda { get; set; }
        public string dsTitulo { get; set; }
        public DateTime dtAgenda { get; set; }
        public DateTime hrInicio { get; set; }
        public bool flPresenca { get; set; }
        public bool flMaisDetalhes { get; set; }

        /// <summary>
        /// Opens the details popup of this workshop or talk.
        /// </summary>
        public async void ActionAbrirDadosOficina()
        {
            await PopupNavigation.Instance.PushAsync(new Views.OficinaView(tpAgenda, id));
        }

        public ICommand CmdAbrirDadosOficina
        {
            get
            {
                return new Command(ActionAbrirDadosOficina);
            }
        }
    }
}
