/*
 * Drives the home menu shown once an event is selected. On construction it posts the push token
 * for the selected event, and GetDadosEventoAsync loads the home data for that same event. The
 * menu command passes a key string to MudarTela. That key either pushes the matching page on
 * AppSettings.Navigator, opens the participant manual from a server path, or leaves the event and
 * returns to the events list.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.Views;
using Rg.Plugins.Popup.Services;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    [Preserve(AllMembers = true)]
    public class HomeLogadoViewModel : BaseViewModel
    {
        private readonly IHomeLogadoService HomeLogadoService;

        private DadosEventoHome _isDadosDadosMobile;

        private string _isProximaAtividade;

        public HomeLogadoViewModel() 
        {
            HomeLogadoService = DependencyService.Get<IHomeLogadoService>();

            AtualizaTokenApi();
        }

        public DadosEventoHome IsDadosDadosMobile
        {
            get
            {
                return _isDadosDadosMobile;
            }
            set
            {
                _isDadosDadosMobile = value;
                OnPropertyChanged("IsDadosDadosMobile");
            }
        }

        public string IsProximaAtividade
        {
            get { return _isProximaAtividade; }
            set
            {
                _isProximaAtividade = value;
                OnPropertyChanged("IsProximaAtividade");
            }
        }       

        /// <summary>
        /// Returns null when a load is already running and when the service throws. IsBusy is
        /// cleared in finally either way.
        /// </summary>
        public async Task<DadosEventoHome> GetDadosEventoAsync()
        {
            if (IsBusy)
            {
                return null;
            }

            IsBusy = true;

            try
            {
                return await HomeLogadoService.GetDadosEventoHomeLogadoAsync(UsuarioServices.UsuarioApp.idEventoSelecionado);
            }
            catch
            {
                return null;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fire-and-forget: this is async void, so a failed post is dropped here; the token is sent
        /// again the next time the home opens.
        /// </summary>
        public async void AtualizaTokenApi() 
        {
            try
            {
                await HomeLogadoService.PostSalvarTokenOneSignalAsync(UsuarioServices.UsuarioApp.idEventoSelecionado);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pages are pushed only while the navigation stack holds just the root page. A tap made
        /// while another page sits on top does nothing. Unknown keys are ignored.
        /// </summary>
        public async void MudarTela(string p) 
        {
            if (AppSettings.Navigator.Navigation.NavigationStack.Count() == 1)
            {
                if (p == "notificacoes")
                {
                    await AppSettings.Navigator.PushAsync(new NotificacoesView());
                }
                else if (p == "agenda")
                {
                    await AppSettings.Navigator.PushAsync(new AgendaView());
                }
                else if (p == "feed")
                {
                    await AppSettings.Navigator.PushAsync(new FrmFeedMaster());
                }
                else if (p == "passaporte")
                {
                    await AppSettings.Navigator.PushAsync(new PassaporteView());
                }
                else if (p == "localizacao")
                {
                    await AppSettings.Navigator.PushAsync(new LocalizacaoView());
                }
                else if (p == "materiais")
                {
                    await AppSettings.Navigator.PushAsync(new PalestrasView());
                }
                else if (p == "palestrantes")
                {
                    await AppSettings.Navigator.PushAsync(new PalestrantesView());
                }
                else if (p == "gamegov")
                {
                    await AppSettings.Navigator.PushAsync(new GameGovView());
                }
                else if (p == "mapaevento")
                {
                    await AppSettings.Navigator.PushAsync(new MapaEventoView());
                }
                else if (p == "manual")
                {
                    try
                    {
                        // The service returns a path that is appended to AppSettings.WebApiUrl to
                        // form the manual's address. A null path shows that the manual is not
                        // available, and any error is dropped without a message.
                        var response = await HomeLogadoService.GetManualParticipanteAsync(UsuarioServices.UsuarioApp.idEventoSelecionado);

                        if (response != null)
                        {
                            await AppSettings.Navigator.PushAsync(new MaterialView("Manual do Participante", (AppSettings.WebApiUrl+response), 0, "Visualizar"));
                        }
                        else
                        {
                            await DialogServices.MostrarMensagem("", "Manual não disponível.");
                        }
                    }
                    catch 
                    {
                        
                    }
                    
                }
                else if (p == "avaliacoes")
                {
                    await AppSettings.Navigator.PushAsync(new AvaliacoesView());
                }
                else if (p == "certificados")
                {
                    await AppSettings.Navigator.PushAsync(new CertificadosView());

                }
                else if (p == "sair")
                {
                    // Leaving the event clears the selected event id and name and saves the user.
                    // It then replaces the main page, which drops the whole navigation stack.
                    var LoginUsuario = UsuarioServices.UsuarioApp;

                    LoginUsuario.idEventoSelecionado = 0;
                    LoginUsuario.nmEvento = "";

                    UsuarioServices.SalvarUsuario(LoginUsuario);

                    Application.Current.MainPage = new EventosView(new TabbedPage());
                }
            }
        }

        /// <summary>
        /// The command parameter is the menu key, such as "agenda" or "sair".
        /// </summary>
        public ICommand CmdClickMenu => new Command<string>(MudarTela);
    }
}
