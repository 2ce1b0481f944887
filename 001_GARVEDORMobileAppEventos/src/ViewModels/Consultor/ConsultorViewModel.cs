/*
 * Drives the consultant's home screen. Its commands scan a participant QR code and open the
 * contact scheduling page, open the manual or automatic attendance pages, or log out. Scanning
 * reads the code with CameraServices, looks the participant up through IConsultorService and
 * pushes AgendarContatoView with the result. A failed lookup or an exception only shows a message.
 * The navigation actions do nothing while IsBusy is set, and they swallow navigation exceptions.
 */
using System;
using System.Windows.Input;
using Microsoft.AspNet.SignalR.Client;
using Xamarin.Forms;
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.Views.Consultor;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels.Consultor
{
    [Preserve(AllMembers = true)]
    public class ConsultorViewModel : BaseViewModel
    {
        readonly IConsultorService ConsultorService;
        // inicializa propriedade
        public ConsultorViewModel()
        {
            ConsultorService = DependencyService.Get<IConsultorService>();
            IsTitle = "Consultor";

        }
        private string _isLoginConsultor;
        public string IsLoginConsultor
        {
            get => _isLoginConsultor;
            set
            {
                _isLoginConsultor = value;
                OnPropertyChanged("IsLoginConsultor");
            }
        }
        /// <summary>
        /// This is async void so it can be passed to Command. The try/catch keeps exceptions from
        /// the scan and lookup inside, since no Task is returned for a caller to observe.
        /// </summary>
        public async void ActionEscanearParticipante()
        {
            if(IsBusy==false)
            {
                try
                {

                    IsBusy = true;
                    Eventos.Services.CameraServices CameraServices = new CameraServices();
                    string QrParticipante = await CameraServices.LerQRCode();
                    // An empty code skips the lookup without showing any message.
                    if (QrParticipante != "")
                    {
                        GARVEDOR.MobileApp.Eventos.Models.Consultor.ParticipanteDados Retorno = await ConsultorService.PostQrCodeParticipanteAsync(QrParticipante);
                        if (Retorno != null)
                        {
                            // IsBusy is cleared before the push, and the finally block clears it
                            // again once the push returns.
                            IsBusy = false;
                            await AppSettings.Navigator.PushAsync(new AgendarContatoView(Retorno));
                        }
                        else
                        {
                            IsBusy = false;
                            await GARVEDOR.MobileApp.Eventos.Services.DialogServices.MostrarMensagem("", "Participante Não Encontrado !");
                        }
                    }
                }
                catch
                {
                    IsBusy = false;
                    await GARVEDOR.MobileApp.Eventos.Services.DialogServices.MostrarMensagem("", "Não Foi Possível Identificar Este QrCode !");
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// This only checks IsBusy and never sets it, and a failed push is ignored without a
        /// message.
        /// </summary>
        public async void ActionConfirmarPresencaOficina()
        {
            if(IsBusy==false)
            {
                try
                {
                    await AppSettings.Navigator.PushAsync(new ConfirmarPresencaOficinaView());
                }
                catch 
                {
                }
            }
        }

        public async void ActionConfirmarPresencaAutomatico()
        {
            if (IsBusy == false)
            {
                try
                {
                    await AppSettings.Navigator.PushAsync(new ConfirmarPresencaOficinaAutomaticoView());
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Logging out clears the stored user and replaces MainPage with the login tabs through
        /// UsuarioServices.
        /// </summary>
        public  void ActionDeslogar()
        {
            GARVEDOR.MobileApp.Eventos.Services.UsuarioServices.DeslogarUsuario();
         }

        /// <summary>
        /// Each getter is expression-bodied, so every read builds a new Command around the matching
        /// action.
        /// </summary>
        public ICommand CmdEscanearParticipante => new Xamarin.Forms.Command(ActionEscanearParticipante);
        public ICommand CmdConfirmarPresencaOficina => new Xamarin.Forms.Command(ActionConfirmarPresencaOficina);
        public ICommand CmdConfirmarPresencaAutomatico => new Xamarin.Forms.Command(ActionConfirmarPresencaAutomatico);
        public ICommand CmdSair => new Xamarin.Forms.Command(ActionDeslogar);
    }
}
