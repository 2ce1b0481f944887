/*
 * Plain holder for a participant photo URL, a next-activity text and an event logo URL, with
 * Preserve keeping its members through linking.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
namespace GARVEDOR.MobileApp.Eventos.Models
{
    [Preserve(AllMembers = true)]
    public class DadosEventoHome
    {
        public string urlFotoParticipante { get; set; }
        public string dsProximaAtividade { get; set; }
        public string urlLogoEvento { get; set; }
    }
}
