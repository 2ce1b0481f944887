/*
 * Backs a screen for rating an event: it holds bindable lists of event questions and teacher
 * questions, each offering answer options drawn as stars, plus a participant comment and a list of
 * interest entries. Tapping an option runs its command, which calls back into this view model to
 * switch the star fonts in that one list and records the chosen answer id on the question.
 * GetEventoAvaliacaoAsync loads the data for the event in UsuarioApp.idEventoSelecionado.
 * ActionConfirmarAvaliacao checks the date window, copies the chosen answers into a
 * ResponseGetEventoAvaliacao, posts it and leaves the page. IsBusy is shared by the load and the
 * submit so that neither starts while the other runs.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using static GARVEDOR.MobileApp.Eventos.Services.UsuarioServices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    public class AvaliarEventoViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Resolved once in the constructor through the Xamarin DependencyService; every load and
        /// post goes through it.
        /// </summary>
        private readonly IAvaliacoesService AvaliacoesService;
        private ObservableCollection<DadosPerguntaRespostasView> _lstPerguntas;
        private ObservableCollection<DadosPerguntaRespostasProfessoresView> _lstProfessores;
        private DadosAvaliacaoComentarioEvento _avaliacaoComentarioParticipante;
        private ObservableCollection<DadosAvaliacaoInteresseEvento> _lstEventosInteressado;

        #endregion Fields

        #region Constructors
        public AvaliarEventoViewModel()
        {
            AvaliacoesService = DependencyService.Get<IAvaliacoesService>();
            IsTitle = "Avaliar Evento";
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// One answer option. The view model fills only one of IsPergunta or IsProfessor, and that
        /// choice sets which list its tap updates; ViewModelTela must point back to this view
        /// model.
        /// </summary>
        public class DadosRespostaPerguntaView : BindableObject
        {
            #region Fields
            private object _fontAvaliacao;
            #endregion Fields

            #region Properties
            public int idResposta { get; set; }
            public string cdResposta { get; set; }
            public string dsResposta { get; set; }               
            /// <summary>
            /// Holds a font resource (solid or regular) and raises PropertyChanged, so the bound
            /// star redraws when a tap changes it.
            /// </summary>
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
            public AvaliarEventoViewModel ViewModelTela { get; set; }
            public DadosPerguntaRespostasView IsPergunta { get; set; }
            public DadosPerguntaRespostasProfessoresView IsProfessor { get; set; }  
            #endregion Properties
            #region Commands
            /// <summary>
            /// IsPergunta is checked first, so if both links are set only the event question is
            /// updated; if neither is set, a tap does nothing.
            /// </summary>
            public void ActionAvaliarPergunta()
            {
                if (IsPergunta != null)
                {
                    ViewModelTela.PreencheEstrelasRespostas(IsPergunta.idEventoAvaliacao, idResposta);
                    // The chosen id is stored on the parent question after the redraw;
                    // ActionConfirmarAvaliacao later copies this value into the request.
                    IsPergunta.idResposta = idResposta;
                }
                else if (IsProfessor != null)
                {
                    ViewModelTela.PreencheEstrelasRespostasProfessores(IsProfessor.idProfessor, idResposta);
                    IsProfessor.idResposta = idResposta;
                }
            }
            public ICommand CmdAvaliarPergunta
            {
                get
                {
                    // Each read of the property builds a new Command around ActionAvaliarPergunta.
                    return new Command(ActionAvaliarPergunta);
                }
            }
            #endregion Commands
        }

        public class DadosPerguntaRespostasView
        {
            public int idEventoAvaliacao { get; set; }

            public string dsPergunta { get; set; }

            /// <summary>
            /// Nullable, so a question the user never tapped is sent with no answer.
            /// </summary>
            public int? idResposta { get; set; }

            public ObservableCollection<DadosRespostaPerguntaView> lstRespostas { get; set; }
        }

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

        public DadosAvaliacaoComentarioEvento AvaliacaoComentarioParticipante
        {
            get
            {
                return _avaliacaoComentarioParticipante;
            }
            set
            {
                _avaliacaoComentarioParticipante = value;
                OnPropertyChanged("AvaliacaoComentarioParticipante");
            }
        }

        public ObservableCollection<DadosAvaliacaoInteresseEvento> lstEventosInteressado
        {
            get
            {
                return _lstEventosInteressado;
            }
            set
            {
                _lstEventosInteressado = value;
                OnPropertyChanged("lstEventosInteressado");
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Finds the question by idEventoAvaliacao and fills its stars up to the chosen option.
        /// First() throws InvalidOperationException if no question has that id, and the loop fails
        /// if lstPerguntas is null.
        /// </summary>
        public void PreencheEstrelasRespostas(int idEventoAvaliacao, int idResposta)
        {
            foreach ( var p in lstPerguntas.Where(z => z.idEventoAvaliacao == idEventoAvaliacao).First().lstRespostas )
            {
                // Options are compared by id, not by position: with option ids 1 to 5 and
                // idResposta 3, ids 1, 2 and 3 get the solid font and 4 and 5 the regular one.
                if (p.idResposta <= idResposta)
                {
                    p.FontAvaliacao = Application.Current.Resources[ "FontAwesomeProSolid" ];
                }
                else
                {
                    p.FontAvaliacao = Application.Current.Resources["FontAwesomeProRegular"];
                }

            }
             
        }

        /// <summary>
        /// Same filling as PreencheEstrelasRespostas, but it looks up the teacher list by
        /// idProfessor; First() throws if no teacher matches.
        /// </summary>
        public void PreencheEstrelasRespostasProfessores(int idProfessor, int idResposta)
        {
            foreach (var p in lstProfessores.Where(z => z.idProfessor == idProfessor).First().lstRespostas)
            {
                if (p.idResposta <= idResposta)
                {
                    p.FontAvaliacao = Application.Current.Resources["FontAwesomeProSolid"];
                }
                else
                {
                    p.FontAvaliacao = Application.Current.Resources["FontAwesomeProRegular"];
                }

            }

        }

        /// <summary>
        /// With Inicializou false, a call made while busy returns an empty response at once and
        /// IsBusy is cleared when done. With Inicializou true, the busy check is skipped and IsBusy
        /// stays true, so the caller has to clear it.
        /// </summary>
        public async System.Threading.Tasks.Task<ResponseGetEventoAvaliacao> GetEventoAvaliacaoAsync(bool Inicializou)
        {
            if (!Inicializou && IsBusy)
            {
                return new ResponseGetEventoAvaliacao();
            }
            IsBusy = true;
            try
            {
                var result = await AvaliacoesService.GetEventoAvaliacaoAsync(UsuarioApp.idEventoSelecionado);

                // A null result or any exception both give an empty ResponseGetEventoAvaliacao, so
                // callers never receive null but cannot tell failure from no data.
                if (result == null)
                {
                    return new ResponseGetEventoAvaliacao();
                }

                return result;
            }
            catch
            {
                return new ResponseGetEventoAvaliacao();
            }
            finally
            {
                if (!Inicializou)
                {
                    IsBusy = false;
                }
            }
        }

        public async System.Threading.Tasks.Task<bool> ActionConfirmarAvaliacao()
        {
            if (IsBusy)
            {
                return false;
            }

            IsBusy = true;

            #region Verifica se pode Confirmar Avaliação
            // Formatting to day-month-year and parsing back drops the time of day, so both dates
            // compare as whole days.
            DateTime dtHoje = DateTime.ParseExact(DateTime.Now.ToString("dd-MM-yyyy"), "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
            DateTime dtFim = DateTime.ParseExact(UsuarioApp.dtFimEvento.ToString("dd-MM-yyyy"), "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
            // The window is inclusive at both ends: with dtFimEvento on the 10th, submitting is
            // allowed from the 10th through the 25th.
            if (dtHoje >= dtFim && dtHoje <= dtFim.AddDays(15d))
            {
                try
                {
                    try
                    {
                        // The request takes AvaliacaoComentarioParticipante as the same object
                        // reference; only the question and teacher answers are copied into new
                        // items.
                        ResponseGetEventoAvaliacao obj = new ResponseGetEventoAvaliacao() {lstPerguntas = new List<DadosPerguntasAvaliacaoEvento>(),lstProfessores=new List<DadosAvaliacaoProfessor>(), AvaliacaoComentario = AvaliacaoComentarioParticipante,lstEventosInteresses = new List<DadosAvaliacaoInteresseEvento>()  };
                        foreach (var pergunta in lstPerguntas)
                        {
                            DadosPerguntasAvaliacaoEvento o = new DadosPerguntasAvaliacaoEvento()
                            {
                                idEventoAvaliacao = pergunta.idEventoAvaliacao,
                                idResposta = pergunta.idResposta
                            };
                            obj.lstPerguntas.Add(o);
                        }
                        foreach (var professor in lstProfessores)
                        {
                            DadosAvaliacaoProfessor p = new DadosAvaliacaoProfessor()
                            {
                                idAvaliacaoProfessorResposta = professor.idAvaliacaoProfessorResposta,
                                idEvento = professor.idEvento,
                                idProfessor = professor.idProfessor,
                                idResposta = professor.idResposta,
                            };
                            obj.lstProfessores.Add(p);
                        }
                        // Interest entries are added as the same objects the screen holds, not
                        // copies.
                        foreach (var interesse in lstEventosInteressado)
                        {                        
                            obj.lstEventosInteresses.Add(interesse);
                        }

                        // The bool from the service is returned as is; the outer finally still
                        // runs before the caller sees it.
                        bool add = await AvaliacoesService.PostEventoAvaliacaoAsync(UsuarioApp.idEventoSelecionado, obj);
                        return add;
                    }
                    catch
                    {
                        // Any exception while building or posting, including a null list, ends
                        // here: a message is shown and false is returned.
                        await DialogServices.MostrarMensagem("", "Não Foi Possível Avaliar o Evento No Momento, Tente Novamente Mais Tarde.");
                        IsBusy = false;
                        return false;
                    }
                }
                finally
                {
                    // Runs after both success and failure inside the window, so the page is popped
                    // either way; outside the window this block is never reached and the page
                    // stays open.
                    IsBusy = false;
                    await AppSettings.Navigator.Navigation.PopAsync();
                }
            }
            else
            {
                // Before the end date or more than 15 days after it, only a message is shown and
                // nothing is sent.
                await DialogServices.MostrarMensagem("", "A avaliação do Evento ficará disponível após o término, e poderá ser avaliado em 15 dias.");
                IsBusy = false;
                return false;
            }
            #endregion
        }
        #endregion Methods

        #region Commands
        public ICommand CmdConfirmarAvaliacao
        {
            get 
            {
                // The bool result of ActionConfirmarAvaliacao is awaited but ignored here.
                return new Command(async () =>
                {
                    await ActionConfirmarAvaliacao();
                });
                
            }
        }
        #endregion Commands
    }
}
