/*
 * Speaker data that can open its own details popup: binding CmdAbrirDadosPalestrante runs
 * ActionAbrirDadosPalestrante, which pushes a DadosPalestranteView built from this instance onto
 * the popup stack.
 */
using GARVEDOR.MobileApp.Eventos.Services;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    [Preserve(AllMembers = true)]
    public class Palestrante
    {
        public int idProfessor { get; set; }
        public string nmProfessor { get; set; }
        public string urlFoto { get; set; }
        public string dsReferencias { get; set; }

        public async void ActionAbrirDadosPalestrante()
        {
            await PopupNavigation.Instance.PushAsync(new Views.DadosPalestranteView(this));
        }

        public System.Windows.Input.ICommand CmdAbrirDadosPalestrante
        {
            get
            {
                // A new Command is created on every read of the property.
                return new Command(ActionAbrirDadosPalestrante);
            }
        }


    }


}
