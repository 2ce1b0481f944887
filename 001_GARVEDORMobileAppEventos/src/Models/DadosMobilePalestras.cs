using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    /// <summary>
    /// A talk ("PP") or workshop ("PO") of the event, whose materials can be opened.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class DadosMobilePalestras
    {
        public int idPalestra { get; set; }
        public string tpPalestra { get; set; }
        public string nmPalestra { get; set; }
        public string nmProfessor { get; set; }

        public async void ActionAbrirMateriais()
        {
            await AppSettings.Navigator.PushAsync(new Views.MateriaisView(this));
        }

        public ICommand CmdAbrirMateriais
        {
            get
            {
                return new Command(ActionAbrirMateriais);
            }
        }
    }
}
