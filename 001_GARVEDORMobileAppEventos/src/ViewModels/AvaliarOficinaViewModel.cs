/*
 * Drives the page where an Oficina and its professors are rated. GetOficinaAvaliacaoAsync loads
 * the questions and then the professor list for the selected event and Oficina. lstPerguntas and
 * lstProfessores hold row objects, and each answer under a row points back to this view model and
 * to that row. Tapping an answer repaints that row's stars and stores the chosen answer id on the
 * row. CmdConfirmarAvaliacao copies the stored ids into a response object and posts it, but only
 * within fifteen days of the Oficina start, and then leaves the page.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Models.Responses;
using GARVEDOR.MobileApp.Eventos.Services;
using static GARVEDOR.MobileApp.Eventos.Services.UsuarioServices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    public class AvaliarOficinaViewModel : BaseViewModel
    {
        /// <summary>
        /// Rating row for one professor: idProfessor picks the row to repaint, idResposta holds the
        /// tapped answer, and the other ids are copied unchanged into the posted
        /// DadosAvaliacaoProfessor.
        /// </summary>
        public class DadosPerguntaRespostasProfessoresView
        {
            public int? idAvaliacaoProfessorResposta { get; set; }

            public int? idEvento { get; set; }

            public int? idOficina { get; set; }

            public int idProfessor { get; set; }

            public string dsPergunta { get; set; }

            public int? idResposta { get; set; }

            public ObservableCollection<DadosRespostaPerguntaView> lstRespostas { get; set; }
        }

        /// <summary>
        /// One selectable star under a question row or a professor row; whichever of IsPergunta or
        /// IsProfessor is set decides where a tap is recorded.
        /// </summary>
        public class DadosRespostaPerguntaView : BindableObject
        {
            private object _fontAvaliacao;

            public int idResposta { get; set; }

            public string cdResposta { get; set; }

            public string dsResposta { get; set; }

            public object FontAvaliacao
            {
                get
                {
                    return _fontAvaliacao;
                }
                set
                {
                    _fontAvaliacao = value;
                    OnPropertyChanged("FontAvaliacao");
                }
            }

            public AvaliarOficinaViewModel ViewModelTela { get; set; }

            public DadosPerguntaRespostasView IsPergunta { get; set; }

            public DadosPerguntaRespostasProfessoresView IsProfessor { get; set; }

            /// <summary>
            /// The question row is checked first, so it wins if both references are set, and a tap
            /// with neither set does nothing. The stored idResposta is what the post later reads;
            /// the stars are only display.
            /// </summary>
            public void ActionAvaliarPergunta()
            {
                if (IsPergunta != null)
                {
                    ViewModelTela.PreencheEstrelasRespostas(IsPergunta.idOficinaAvaliacao, this.idResposta);
                    this.IsPergunta.idResposta = this.idResposta;
                }
                else if (IsProfessor != null)
                {
                    ViewModelTela.PreencheEstrelasRespostasProfessor(IsProfessor.idProfessor, this.idResposta);
                    this.IsProfessor.idResposta = this.idResposta;
                }
            }

            public ICommand CmdAvaliarPergunta
            {
                get
                {
                    return new Command(new Action(() => ActionAvaliarPergunta()));
                }
            }
        }

        /// <summary>
        /// Row for one question; idOficinaAvaliacao keys both the repaint and the posted answer,
        /// and idResposta stays null until an answer is tapped.
        /// </summary>
        public class DadosPerguntaRespostasView
        {
            public int idOficinaAvaliacao { get; set; }

            public string dsPergunta { get; set; }

            public int? idResposta { get; set; }

            public ObservableCollection<DadosRespostaPerguntaView> lstRespostas { get; set; }
        }

        private readonly IAvaliacoesService AvaliacoesService;

        private DadosAvaliacaoOficina _oficina;

        private ObservableCollection<DadosPerguntaRespostasView> _lstPerguntas;

        private ObservableCollection<DadosPerguntaRespostasProfessoresView> _lstProfessores;

        private int _idOficina;

        /// <summary>
        /// OficinaSelecionada must not be null, because its dsTitulo is read at once for the page
        /// title.
        /// </summary>
        public AvaliarOficinaViewModel(DadosAvaliacaoOficina OficinaSelecionada)
        {
            AvaliacoesService = DependencyService.Get<IAvaliacoesService>();
            Oficina = OficinaSelecionada;
            IsTitle = Oficina.dsTitulo;
        }

        public DadosAvaliacaoOficina Oficina
        {
            get
            {
                return _oficina;
            }
            set
            {
                _oficina = value;
                OnPropertyChanged("Oficina");
            }
        }

        public ObservableCollection<DadosPerguntaRespostasView> lstPerguntas
        {
            get
            {
                return _lstPerguntas;
            }
            set
            {
                _lstPerguntas = value;
                OnPropertyChanged("lstPerguntas");
            }
        }

        public ObservableCollection<DadosPerguntaRespostasProfessoresView> lstProfessores
        {
            get
            {
                return _lstProfessores;
            }
            set
            {
                _lstProfessores = value;
                OnPropertyChanged("lstProfessores");
            }
        }

        public int idOficina
        {
            get
            {
                return _idOficina;
            }
            set
            {
                _idOficina = value;
                OnPropertyChanged("idOficina");
            }
        }

        /// <summary>
        /// Answers whose id is at or below the chosen one get the solid font and the rest get the
        /// regular font, which relies on answer ids rising along the scale. For example, with ids 1
        /// to 5 and a choice of 3, stars 1 to 3 turn solid and 4 and 5 regular. First throws
        /// InvalidOperationException if no question matches.
        /// </summary>
        public void PreencheEstrelasRespostas(int idOficinaAvaliacao, int idResposta)
        {
            foreach (DadosRespostaPerguntaView itemResposta in lstPerguntas.Where(z => z.idOficinaAvaliacao == idOficinaAvaliacao).First().lstRespostas)
            {
                if (itemResposta.idResposta <= idResposta)
                {
                    itemResposta.FontAvaliacao = Application.Current.Resources["FontAwesomeProSolid"];
                }
                else
                {
                    itemResposta.FontAvaliacao = Application.Current.Resources["FontAwesomeProRegular"];
                }
            }
        }

        /// <summary>
        /// Same fill rule, applied to the professor row matched by idProfessor; First throws if no
        /// row has that id.
        /// </summary>
        public void PreencheEstrelasRespostasProfessor(int idProfessor, int idResposta)
        {
            foreach (DadosRespostaPerguntaView itemResposta in lstProfessores.Where(z => z.idProfessor == idProfessor).First().lstRespostas)
            {
                if (itemResposta.idResposta <= idResposta)
                {
                    itemResposta.FontAvaliacao = Application.Current.Resources["FontAwesomeProSolid"];
                }
                else
                {
                    itemResposta.FontAvaliacao = Application.Current.Resources["FontAwesomeProRegular"];
                }
            }
        }

        /// <summary>
        /// With Inicializou true the busy check is skipped, so the first load runs anyway.
        /// Otherwise a busy view model gets an empty response at once. Any exception also yields an
        /// empty response, and IsBusy is cleared on every path.
        /// </summary>
        public async Task<ResponseGetOficinaAvaliacao> GetOficinaAvaliacaoAsync(bool Inicializou)
        {
            if (!Inicializou && IsBusy)
                return new ResponseGetOficinaAvaliacao();
            IsBusy = true;
            try
            {
                ResponseGetOficinaAvaliacao LstAux = (await AvaliacoesService.GetOficinaAvaliacaoAsync(UsuarioApp.idEventoSelecionado, Oficina.idOficina)) ?? new ResponseGetOficinaAvaliacao();
                // The professors come from a second request and are attached to the same response
                // object.
                if (LstAux != null)
                    LstAux.lstProfessores = await AvaliacoesService.GetOficinaProfessores(UsuarioApp.idEventoSelecionado, Oficina.idOficina);
                return LstAux;
            }
            catch
            {
                return new ResponseGetOficinaAvaliacao();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns true only when the post reports success; being busy, falling outside the window,
        /// or a thrown error all give false.
        /// </summary>
        public async Task<bool> ActionConfirmarAvaliacao()
        {
            if (IsBusy)
                return false;
            IsBusy = true;
            DateTime dtOficina;
            // The window starts at the Oficina date combined with the hours and minutes of
            // hrInicio, with seconds set to zero.
            dtOficina = new DateTime(Oficina.dtOficina.Year, Oficina.dtOficina.Month, Oficina.dtOficina.Day, Oficina.hrInicio.Hours, Oficina.hrInicio.Minutes, 0);
            // Both ends are inclusive and use local time: a start on day 10 at 14:30 accepts
            // ratings until day 25 at 14:30.
            if (DateTime.Now >= dtOficina && DateTime.Now <= dtOficina.AddDays(15))
            {
                ResponseGetOficinaAvaliacao dados = new ResponseGetOficinaAvaliacao();
                // Only the question id and the chosen answer id are sent, so an unanswered
                // question goes out with a null idResposta.
                List<DadosPerguntasAvaliacaoOficina> lstPerguntas = new List<DadosPerguntasAvaliacaoOficina>();
                foreach (DadosPerguntaRespostasView itemPergunta in this.lstPerguntas)
                {
                    DadosPerguntasAvaliacaoOficina Aux = new DadosPerguntasAvaliacaoOficina
                    {
                        idOficinaAvaliacao = itemPergunta.idOficinaAvaliacao,
                        idResposta = itemPergunta.idResposta
                    };
                    lstPerguntas.Add(Aux);
                }
                dados.lstPerguntas = lstPerguntas;
                List<DadosAvaliacaoProfessor> lstProfessores = new List<DadosAvaliacaoProfessor>();
                foreach (DadosPerguntaRespostasProfessoresView itemProfessor in this.lstProfessores)
                {
                    DadosAvaliacaoProfessor Aux = new DadosAvaliacaoProfessor
                    {
                        idAvaliacaoProfessorResposta = itemProfessor.idAvaliacaoProfessorResposta,
                        idOficina = itemProfessor.idOficina,
                        idProfessor = itemProfessor.idProfessor,
                        idResposta = itemProfessor.idResposta
                    };
                    lstProfessores.Add(Aux);
                }
                dados.lstProfessores = lstProfessores;
                // Professor carries only idOficina, taken from this view model's idOficina
                // property and not from Oficina.
                dados.Professor = new DadosAvaliacaoProfessor();
                dados.Professor.idOficina = idOficina;
                try
                {
                    bool boAvaliouOficina = await AvaliacoesService.PostOficinaAvaliacaoAsync(UsuarioApp.idEventoSelecionado, Oficina.idOficina, dados);
                    return boAvaliouOficina;
                }
                catch
                {
                    await DialogServices.MostrarMensagem("", "Não Foi Possível Avaliar a Oficina No Momento, Tente Novamente Mais Tarde.");
                    IsBusy = false;
                    return false;
                }
                finally
                {
                    IsBusy = false;
                    // Runs after success and after failure alike, so the page is popped from the
                    // shared navigator either way; the outside-window branch stays on the page.
                    await AppSettings.Navigator.Navigation.PopAsync();
                }
            }
            else
            {
                //Erro: Avaliação dessa oficina ainda não está disponível.
                await DialogServices.MostrarMensagem("", "A avaliação da oficina ficará disponível após o início, e poderá ser avaliada em 15 dias.");
                IsBusy = false;
                return false;
            }
        }

        public ICommand CmdConfirmarAvaliacao
        {
            get
            {
                // The bool result is discarded; the outcome shows only through the action's
                // dialogs and navigation.
                return new Command(async () => await ActionConfirmarAvaliacao());
            }
        }
    }
}
