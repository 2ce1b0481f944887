/*
 * Shows a screen for rating a workshop and its teachers. The constructor binds a new
 * AvaliarOficinaViewModel and marks it busy. The first successful OnAppearing loads the rating
 * data and fills two lists: one row per question in lstPerguntas and one row per teacher in
 * lstProfessores. Each row gets its own copies of the shared answer options, and each copy points
 * back to its row and to the screen's view model. A failed load pops the page. Leaving the page
 * clears the busy flag of the AvaliacoesViewModel passed in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Acr.UserDialogs;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using Plugin.DeviceOrientation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvaliarOficinaView : ContentPage
    {
        readonly AvaliarOficinaViewModel ViewModel;
        readonly AvaliacoesViewModel AvaliacoesViewModel;
        /// <summary>
        /// Set only after a non-null load finishes, so later appearances keep the built lists and
        /// their selections. A null result leaves it false, and the next appearance tries the load
        /// again.
        /// </summary>
        bool InicializouSelecao { get; set; }

        public AvaliarOficinaView(Models.DadosAvaliacaoOficina OficinaAvaliacao, AvaliacoesViewModel p_AvaliacoesViewModel)
        {
            InitializeComponent();
            ViewModel = new ViewModels.AvaliarOficinaViewModel(OficinaAvaliacao);
            BindingContext = ViewModel;
            AvaliacoesViewModel = p_AvaliacoesViewModel;
            // Cleared only at the end of a successful load, so it stays true after a null result
            // or an exception.
            ViewModel.IsBusy = true;
        }

        /// <summary>
        /// async void, so nothing outside can await this load or observe its errors. The catch
        /// below handles every failure inside the try.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            
            if (!InicializouSelecao)
            {
                try
                {
                    var Avalicoes = await ViewModel.GetOficinaAvaliacaoAsync(true);
                    if (Avalicoes != null)
                    {
                        // The workshop id comes from the Professor object, and a null id becomes
                        // 0.
                        ViewModel.idOficina = Avalicoes.Professor.idOficina.GetValueOrDefault();

                        ViewModel.lstPerguntas = new ObservableCollection<AvaliarOficinaViewModel.DadosPerguntaRespostasView>();
                        foreach (var item in Avalicoes.lstPerguntas)
                        {
                            AvaliarOficinaViewModel.DadosPerguntaRespostasView Pergunta = new AvaliarOficinaViewModel.DadosPerguntaRespostasView()
                            {
                                idOficinaAvaliacao = item.idOficinaAvaliacao,
                                dsPergunta = item.dsPergunta,
                                idResposta = item.idResposta

                            };
                            Pergunta.lstRespostas = new ObservableCollection<AvaliarOficinaViewModel.DadosRespostaPerguntaView>();
                            // Every question gets fresh option objects, because each option
                            // carries an IsPergunta reference to its own row and so cannot be
                            // shared between rows.
                            foreach (var item_resposta in Avalicoes.lstRespostas)
                            {
                                AvaliarOficinaViewModel.DadosRespostaPerguntaView newResposta = new AvaliarOficinaViewModel.DadosRespostaPerguntaView
                                {
                                    idResposta = item_resposta.idResposta,
                                    cdResposta = item_resposta.cdResposta,
                                    dsResposta = item_resposta.dsResposta,
                                    FontAvaliacao = Application.Current.Resources["FontAwesomeProRegular"],
                                    IsPergunta = Pergunta,
                                    ViewModelTela = ViewModel
                                };
                                Pergunta.lstRespostas.Add(newResposta);
                            }

                            ViewModel.lstPerguntas.Add(Pergunta);
                            // Runs after the row is added to lstPerguntas, and a missing
                            // idResposta is passed as 0.
                            ViewModel.PreencheEstrelasRespostas(item.idOficinaAvaliacao, item.idResposta.GetValueOrDefault());
                        }

                        ViewModel.lstProfessores = new ObservableCollection<AvaliarOficinaViewModel.DadosPerguntaRespostasProfessoresView>();
                        foreach (var item in Avalicoes.lstProfessores)
                        {
                            AvaliarOficinaViewModel.DadosPerguntaRespostasProfessoresView Pergunta = new AvaliarOficinaViewModel.DadosPerguntaRespostasProfessoresView ()
                            {
                                idAvaliacaoProfessorResposta = item.idAvaliacaoProfessorResposta,
                                idEvento = item.idEvento,
                                idOficina = item.idOficina,
                                idProfessor = item.idProfessor,
                                dsPergunta = item.nmProfessor,
                                idResposta = item.idResposta,
                                lstRespostas = new ObservableCollection<AvaliarOficinaViewModel.DadosRespostaPerguntaView>()
                            };
                            Pergunta.lstRespostas = new ObservableCollection<AvaliarOficinaViewModel.DadosRespostaPerguntaView>();
                            // Walks the same options in order as the question loop. For example, 5
                            // options give i from 1 to 5, which reads indices 0 to 4.
                            for (int i = 1; i <= Avalicoes.lstRespostas.Count(); i++)
                            {
                                AvaliarOficinaViewModel.DadosRespostaPerguntaView newResposta = new AvaliarOficinaViewModel.DadosRespostaPerguntaView
                                {
                                    idResposta = Avalicoes.lstRespostas[i-1].idResposta,
                                    cdResposta = Avalicoes.lstRespostas[i-1].cdResposta,
                                    dsResposta = Avalicoes.lstRespostas[i-1].dsResposta,
                                    FontAvaliacao = Application.Current.Resources["FontAwesomeProRegular"],
                                    IsProfessor = Pergunta,
                                    ViewModelTela = ViewModel
                                };
                                Pergunta.lstRespostas.Add(newResposta);
                            }

                            ViewModel.lstProfessores.Add(Pergunta);
                            ViewModel.PreencheEstrelasRespostasProfessor(item.idProfessor, item.idResposta.GetValueOrDefault());
                        }

                        ViewModel.IsBusy = false;
                        InicializouSelecao = true;
                    }
                }
                catch
                {
                    // Any exception in the load returns the user to the previous page instead of
                    // leaving a half-filled screen.
                    await AppSettings.Navigator.Navigation.PopAsync();
                }
            }
        }

        protected override void OnDisappearing()
        {
            // Runs on every disappearance, including when another page is pushed on top, and not
            // only when this page closes.
            AvaliacoesViewModel.IsBusy = false;
            base.OnDisappearing();
        }
    }
}
