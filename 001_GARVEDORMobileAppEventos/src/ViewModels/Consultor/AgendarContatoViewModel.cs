/*
 * Schedules a contact for a consultant. CmdAgendar runs ActionAgendar, which sends the page-bound
 * IsAcompanhamentoContato data to the consultant service. On success it shows a message and leaves
 * the page; otherwise it shows an error and the page stays open. IsBusy keeps a second tap from
 * posting again while a post is pending, and the finally block clears it once the attempt ends.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models.Consultor;
using GARVEDOR.MobileApp.Eventos.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels.Consultor
{
    [Preserve(AllMembers = true)]
    public class AgendarContatoViewModel : BaseViewModel
    {
        //instancia a api
        readonly IConsultorService ConsultorService;

        public AgendarContatoViewModel()
        {
            // Resolved through the Xamarin.Forms DependencyService, so an IConsultorService
            // implementation has to be registered before this view model is created.
            ConsultorService = DependencyService.Get<IConsultorService>();
            IsTitle = "Agendar Contato";
        }

        ParticipanteDados _isParticipante;
        public ParticipanteDados IsParticipante { get { return _isParticipante; } set { _isParticipante = value; OnPropertyChanged("IsParticipante"); } }

        AcompanhamentoContatoDados _isAcompanhamentoContato;
        public AcompanhamentoContatoDados IsAcompanhamentoContato { get { return _isAcompanhamentoContato; } set { _isAcompanhamentoContato = value; OnPropertyChanged("IsAcompanhamentoContato"); } }

        public async void ActionAgendar()
        {
            #region OUTROS

            // A tap that arrives while a post is pending does nothing. The guard works only
            // because IsBusy is set to true before the first await.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    //feedback no app
                    if(await ConsultorService.PostAgendamentoContatoAsync(IsAcompanhamentoContato))
                    {
                        await DialogServices.MostrarMensagem("", "Agendamento Concluido Com Sucesso !!");

                        // The page is popped only after the success message has been awaited, so
                        // the user sees the message before leaving.
                        await AppSettings.Navigator.Navigation.PopAsync();
                    }
                    else
                    {
                        await DialogServices.MostrarMensagem("", "Ocorreu Algum Problema Ao Agendar !!");
                        IsBusy = false;
                    }

                    
                }
                catch
                {
                    await DialogServices.MostrarMensagem("", "Ocorreu Algum Problema Ao Agendar !!");
                    IsBusy = false;
                }
                finally
                {
                    IsBusy = false;
                }
            }

            #endregion
        }

        #region COMMANDOS

        /// <summary>
        /// This is an expression-bodied property, so each read builds a new Command around
        /// ActionAgendar.
        /// </summary>
        public ICommand CmdAgendar => new Command(ActionAgendar);

        #endregion
    }
}
