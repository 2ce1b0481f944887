/*
 * Code-behind for a page that loads an event's evaluation data once and turns it into bindable
 * view objects. The constructor wires the list templates and creates the page's view model, and it
 * starts the view model as busy. The first successful OnAppearing fills questions, teachers, the
 * comment section and events of interest, and only then clears the busy state. When the page
 * disappears, it clears the busy state of the view model that opened it.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvaliarEventoView : ContentPage
    {
        /// <summary>
        /// Created in the constructor and also used as the BindingContext, so the XAML bindings and
        /// this code-behind share the same instance.
        /// </summary>
        private readonly AvaliarEventoViewModel ViewModel;
        /// <summary>
        /// Stays false until a load returns non-null data, so the load in OnAppearing runs at most
        /// once after it succeeds.
        /// </summary>
        private bool InicializouSelecao { get; set; }
        /// <summary>
        /// The caller's view model; it is kept only so OnDisappearing can reset its IsBusy flag.
        /// </summary>
        private AvaliacoesViewModel AvaliacoesViewModel { get; set; }
        #region construtores

        public AvaliarEventoView(AvaliacoesViewModel p_AvaliacoesViewModel)
        {
            InitializeComponent();
            RepeaterPerguntas.ItemTemplate = CriarTemplatePergunta();
            RepeaterProfessores.ItemTemplate = new DataTemplate(CreatePerguntaView);
            RepeaterEventosInteresse.ItemTemplate = CriarTemplateEventoInteresse();
            // Only Android gets 45 units of right padding on the navigation header; other
            // platforms keep the padding set in XAML.
            if (Device.RuntimePlatform == "Android") StkNavigationCenter.Padding = new Thickness(0, 0, 45, 0);
            AvaliacoesViewModel = p_AvaliacoesViewModel;
            //Desabilita interação do usuário com a tela
            BindingContext = ViewModel = new AvaliarEventoViewModel();
            // The page starts busy and stays busy until OnAppearing finishes a successful load.
            ViewModel.IsBusy = true;
        }
        #endregion

        #region Eventos
        /// <summary>
        /// Inicializa a seleção atual por evento
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (!InicializouSelecao)
            {
                try
                {
                    // If this returns null, nothing is filled, IsBusy stays true and the flag
                    // stays false, so the load runs again the next time the page appears.
                    var l_DadosGetEventoAvaliacao = await ViewModel.GetEventoAvaliacaoAsync(true);
                    if (l_DadosGetEventoAvaliacao != null)
                    {
                        ViewModel.lstPerguntas = new ObservableCollection<AvaliarEventoViewModel.DadosPerguntaRespostasView>();
                        foreach (var l_Pergunta in l_DadosGetEventoAvaliacao.lstPerguntas)
                        {
                            var l_AvaliacaoPergunta = new AvaliarEventoViewModel.DadosPerguntaRespostasView()
                            {
                                idEventoAvaliacao = l_Pergunta.idEventoAvaliacao,
                                dsPergunta = l_Pergunta.dsPergunta,
                                idResposta = l_Pergunta.idResposta
                            };
                            l_AvaliacaoPergunta.lstRespostas = new ObservableCollection<AvaliarEventoViewModel.DadosRespostaPerguntaView>();
                            // Every question gets its own view object for each answer option, so
                            // selection state is kept per question and not shared.
                            foreach (var l_Resposta in l_DadosGetEventoAvaliacao.lstRespostas)
                            {
                                var l_AvaliacaoRespostaView = new AvaliarEventoViewModel.DadosRespostaPerguntaView()
                                {
                                    idResposta = l_Resposta.idResposta,
                                    cdResposta = l_Resposta.cdResposta,
                                    dsResposta = l_Resposta.dsResposta,
                                    FontAvaliacao = Application.Current.Resources["FontAwesomeProRegular"],
                                    IsPergunta = l_AvaliacaoPergunta,
                                    ViewModelTela = ViewModel
                                };
                                l_AvaliacaoPergunta.lstRespostas.Add(l_AvaliacaoRespostaView);
                            }
                            ViewModel.lstPerguntas.Add(l_AvaliacaoPergunta);
                            // This runs after the question is added to lstPerguntas, so the view
                            // model can find it by id. A null idResposta becomes 0.
                            ViewModel.PreencheEstrelasRespostas(l_Pergunta.idEventoAvaliacao, l_Pergunta.idResposta.GetValueOrDefault());
                        }
                        ViewModel.lstProfessores = new ObservableCollection<AvaliarEventoViewModel.DadosPerguntaRespostasProfessoresView>();
                        foreach (var l_Professor in l_DadosGetEventoAvaliacao.lstProfessores)
                        {
                            var l_AvaliacaoProfessorPergunta = new AvaliarEventoViewModel.DadosPerguntaRespostasProfessoresView()
                            {
                                idAvaliacaoProfessorResposta = l_Professor.idAvaliacaoProfessorResposta,
                                idEvento = l_Professor.idEvento,
                                idProfessor = l_Professor.idProfessor,
                                dsPergunta = l_Professor.nmProfessor,
                                idResposta = l_Professor.idResposta
                            };
                            l_AvaliacaoProfessorPergunta.lstRespostas = new ObservableCollection<AvaliarEventoViewModel.DadosRespostaPerguntaView>();
                            foreach (var l_Resposta in l_DadosGetEventoAvaliacao.lstRespostas)
                            {
                                var l_AvaliacaoRespostaView = new AvaliarEventoViewModel.DadosRespostaPerguntaView()
                                {
                                    idResposta = l_Resposta.idResposta,
                                    cdResposta = l_Resposta.cdResposta,
                                    dsResposta = l_Resposta.dsResposta,
                                    FontAvaliacao = Application.Current.Resources["FontAwesomeProRegular"],
                                    IsProfessor = l_AvaliacaoProfessorPergunta,
                                    ViewModelTela = ViewModel
                                };
                                l_AvaliacaoProfessorPergunta.lstRespostas.Add(l_AvaliacaoRespostaView);
                            }
                            ViewModel.lstProfessores.Add(l_AvaliacaoProfessorPergunta);
                            ViewModel.PreencheEstrelasRespostasProfessores(l_Professor.idProfessor, l_Professor.idResposta.GetValueOrDefault());
                        }
                        ViewModel.AvaliacaoComentarioParticipante = l_DadosGetEventoAvaliacao.AvaliacaoComentario;
                        // Each switch is only set to true when its flag is "Sim". Any other value
                        // leaves the switch at the state it already has.
                        if (ViewModel.AvaliacaoComentarioParticipante.flRedesSociais == "Sim") ViewModel.AvaliacaoComentarioParticipante.SwitchRedesSociais = true;
                        if (ViewModel.AvaliacaoComentarioParticipante.flRevista == "Sim") ViewModel.AvaliacaoComentarioParticipante.SwitchRevistas = true;
                        if (ViewModel.AvaliacaoComentarioParticipante.flEmail == "Sim") ViewModel.AvaliacaoComentarioParticipante.SwitchEmail = true;
                        if (ViewModel.AvaliacaoComentarioParticipante.flConsultoria == "Sim") ViewModel.AvaliacaoComentarioParticipante.SwitchConsultoria = true;
                        if (ViewModel.AvaliacaoComentarioParticipante.flIndicacao == "Sim") ViewModel.AvaliacaoComentarioParticipante.SwitchIndicacao = true;
                        if (ViewModel.AvaliacaoComentarioParticipante.flOutro == "Sim") ViewModel.AvaliacaoComentarioParticipante.SwitchOutro = true;
                        ViewModel.lstEventosInteressado = new ObservableCollection<DadosAvaliacaoInteresseEvento>(l_DadosGetEventoAvaliacao.lstEventosInteresses);
                        // Clearing busy and setting the flag come last, so a partial load leaves
                        // the page busy and lets it try again.
                        ViewModel.IsBusy = false;
                        InicializouSelecao = true;
                    }
                }
                catch
                {
                    //popar pagina
                    await AppSettings.Navigator.Navigation.PopAsync();
                }
            }
        }

        protected override void OnDisappearing()
        {
            // Lets the opening screen accept input again whether this page loaded or not.
            AvaliacoesViewModel.IsBusy = false;
            base.OnDisappearing();
        }
        #endregion
    }
}
