/*
 * Builds the ratings screen for the selected event: the event's own rating status and the list of
 * workshops, each tagged with a color, a message and an icon that show whether it has been rated.
 * GetAvaliacoesAsync fills AvaliacaoEvento and returns the workshop list. ActionAvaliarEvento
 * opens the rating page only inside a 15-day window after the event ends. IsBusy guards both
 * methods, and the rating page receives this view model.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    /// <summary>
    /// ViewModel da Avaliações
    /// </summary>
    public class AvaliacoesViewModel : BaseViewModel
    {
        #region Atributos

        /// <summary>
        /// Resolved once in the constructor.
        /// </summary>
        private readonly IAvaliacoesService AvaliacoesService;

        private DadosEventoAvaliado _avaliacaoEvento;
        private ObservableCollection<DadosAvaliacaoOficina> _oficinas;

        #endregion

        #region Construtor

        public AvaliacoesViewModel()
        {
            AvaliacoesService = DependencyService.Get<IAvaliacoesService>();
            IsTitle = "Avaliações";
        }

        #endregion

        #region Propriedades

        public DadosEventoAvaliado AvaliacaoEvento
        {
            get => _avaliacaoEvento;
            set
            {
                _avaliacaoEvento = value;
                OnPropertyChanged("AvaliacaoEvento");
            }
        }

        public ObservableCollection<DadosAvaliacaoOficina> Oficinas
        {
            get => _oficinas;
            set
            {
                _oficinas = value;
                OnPropertyChanged("Oficinas");
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Returns an empty list, never null, whether the call is skipped because a load is
        /// running, fails, or the service returns nothing. An initial call (Inicializou true)
        /// ignores the busy flag and leaves it set afterwards.
        /// </summary>
        public async Task<List<DadosAvaliacaoOficina>> GetAvaliacoesAsync(bool Inicializou)
        {
            if(Inicializou == false && IsBusy == true)
            {
                return new List<DadosAvaliacaoOficina>();
            }

            IsBusy = true;

            try
            {
                AvaliacaoEvento = await AvaliacoesService.GetEventoAvaliadoAsync(UsuarioServices.UsuarioApp.idEventoSelecionado);

                //Colocando Cor no Status da Avaliação
                if (AvaliacaoEvento.qtdAvaliacoes != 0)
                {
                    AvaliacaoEvento.StatusCor = "#1e9e00";
                    AvaliacaoEvento.TextAvaliacao = " Você Avaliou Obrigado !";
                    AvaliacaoEvento.StatusAvaliacao = "check-square";
                }
                else
                {
                    AvaliacaoEvento.StatusCor = "#b80b0b";
                    AvaliacaoEvento.TextAvaliacao = " Não Avaliado !";
                    AvaliacaoEvento.StatusAvaliacao = "times-square";
                }

                // Assigning the same object again raises PropertyChanged, so bindings pick up the
                // status fields set after the first assignment.
                AvaliacaoEvento = AvaliacaoEvento;

                List<DadosAvaliacaoOficina> avaliacoes = await AvaliacoesService.GetOficinasAsync(UsuarioServices.UsuarioApp.idEventoSelecionado) ?? new List<DadosAvaliacaoOficina>();

                foreach (DadosAvaliacaoOficina c in avaliacoes)
                {
                    // Lowercasing first lets ToTitleCase act on all-capital titles too; a null
                    // title throws and the catch returns an empty list.
                    c.dsTitulo = AppSettings.myTI.ToTitleCase(c.dsTitulo.ToLower());

                    //Colocando Cor no Status da Avaliação
                    if (c.qtdAvaliacoes != 0)
                    {
                        c.StatusCor = "#1e9e00";
                        c.TextAvaliacao = " Você Avaliou Obrigado !";
                        c.StatusAvaliacao = "check-square";
                    }
                    else
                    {
                        c.StatusCor = "#b80b0b";
                        c.TextAvaliacao = " Não Avaliado !";
                        c.StatusAvaliacao = "times-square";
                    }

                    // Each item keeps a reference back to this view model.
                    c.p_Tela = this;
                }

                return avaliacoes;
            }
            catch
            {
                await DialogServices.MostrarErroConexao();
                return new List<DadosAvaliacaoOficina>();
            }
            finally
            {
                if (Inicializou == false)
                {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Método que chama a Página Avaliar Evento
        /// </summary>
        public async void ActionAvaliarEvento()
        {
            // IsBusy also stays raised while the rating page is open, since it is set before the
            // push and not cleared in this method.
            if (IsBusy == true)
            {
                return;
            }

            try
            {
                //Validando se o Evento Terminou e se está dentro do período de 15 dias
                DateTime dataAtual = DateTime.ParseExact(DateTime.Now.ToString("dd-MM-yyyy"), "dd-MM-yyyy", CultureInfo.InvariantCulture);
                // Formatting to dd-MM-yyyy and parsing back, here and on the line above, drops the
                // time of day, so both values fall at midnight and the comparison runs by calendar
                // date.
                DateTime dataFimEvento = DateTime.ParseExact(UsuarioServices.UsuarioApp.dtFimEvento.ToString("dd-MM-yyyy"), "dd-MM-yyyy", CultureInfo.InvariantCulture);

                // Inclusive at both ends: for an event ending on the 10th, rating is open from the
                // 10th through the 25th.
                if (dataAtual >= dataFimEvento && dataAtual <= dataFimEvento.AddDays(15))
                {
                    //Permitido avaliar se o evento já terminou e está dentro de 15 dias
                    IsBusy = true;
                    // The rating page receives this view model and with it the IsBusy flag raised
                    // just above.
                    await AppSettings.Navigator.PushAsync(new AvaliarEventoView(this));
                }
                else
                {
                    await DialogServices.MostrarMensagem("", "A avaliação do Evento ficará disponível após o término, e poderá ser avaliado em 15 dias.");
                }
            }
            catch
            {

            }
        }

        #endregion

        #region Commads

        /// <summary>
        /// Command que chama a página Avaliar Evento
        /// </summary>
        public ICommand CmdAvaliarEvento
        {
            // A new Command is built on every read.
            get => new Command(ActionAvaliarEvento);
        }

        #endregion

    }
}
