/*
 * A material list entry whose commands push either its notes screen or the material page onto the
 * shared navigation stack in AppSettings.Navigator.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    public class DadosMobileMateriais
    {
        private readonly Interfaces.IMateriaisService MateriaisService;
        public DadosMobileMateriais()
        {
            MateriaisService = DependencyService.Get<Interfaces.IMateriaisService>();
        }

        public int idMaterial { get; set; }
        public string nmMaterial { get; set; }

        public async void ActionAbrirAnotacoes()
        {
            await AppSettings.Navigator.PushAsync(new Views.AnotacoesView(idMaterial, nmMaterial));
        }

        /// <summary>
        /// The material URL is fetched from the materials service before the page is pushed, so
        /// navigation waits on that call. The p_tpBtn string goes to MaterialView unchanged.
        /// </summary>
        public async void ActionAbrirMaterial(string p_tpBtn)
        {
            string urlMaterial = await MateriaisService.GetUrlMaterialAsync(idMaterial);
            await AppSettings.Navigator.PushAsync(new Views.MaterialView(nmMaterial, urlMaterial, idMaterial, p_tpBtn));
        }

        public ICommand CmdAbrirAnotacoes
        {
            get
            {
                return new Command(ActionAbrirAnotacoes);
            }
        }

        public ICommand CmdAbrirMaterial
        {
            get
            {
                // Command<string> supplies the binding's CommandParameter as p_tpBtn.
                return new Command<string>(ActionAbrirMaterial);
            }

        }

    }
}
