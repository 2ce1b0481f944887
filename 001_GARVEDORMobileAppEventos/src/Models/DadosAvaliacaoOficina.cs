using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    /// <summary>
    /// A workshop the user can evaluate; p_Tela is the evaluations screen that listed it.
    /// </summary>
    public class DadosAvaliacaoOficina
    {
        public int idOficina { get; set; }
        public string dsTitulo { get; set; }
        public string nmProfessor { get; set; }
        public DateTime dtOficina { get; set; }
        public TimeSpan hrInicio { get; set; }
        public int qtdAvaliacoes { get; set; }
        public string StatusCor { get; set; }
        public string TextAvaliacao { get; set; }
        public string StatusAvaliacao { get; set; }

        public ViewModels.AvaliacoesViewModel p_Tela { get; set; }

        /// <summary>
        /// Like the event's evaluation, the screen stays busy until the evaluation page closes.
        /// </summary>
        public async void ActionAvaliarOficina()
        {
            if (p_Tela.IsBusy)
            {
                return;
            }

            p_Tela.IsBusy = true;
            await AppSettings.Navigator.PushAsync(new Views.AvaliarOficinaView(this, p_Tela));
        }

        public ICommand CmdAvaliarOficina
        {
            get
            {
                return new Command(ActionAvaliarOficina);
            }
        }
    }
}
