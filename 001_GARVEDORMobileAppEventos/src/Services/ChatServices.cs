using MvvmHelpers;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using GARVEDOR.MobileApp.Eventos.Views;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Microsoft.AspNet.SignalR.Client;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    /// <summary>
    /// The connection, proxy and chat state are static and shared app-wide. Current is the single
    /// instance that raises change notices for IsStatusConexao.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ChatServices : INotifyPropertyChanged
    {
        [Preserve(AllMembers = true)]
        public static ChatServices Current = new ChatServices();

        public delegate void MessageReceived(string p_dsEmailAmigo, string p_dsUltimaMensagem);

        public static HubConnection Connection;

        public static IHubProxy ChatHubProxy;



        private string _isStatusConexao;

        /// <summary>
        /// Order matters. The message handler and the hub subscription are set up before Start so
        /// no incoming message is missed. The dsEmail header must be added before Start, because
        /// headers go out when the connection opens. IsConectou is set at once, so a second screen
        /// does not connect again, and goes back to false when Start fails. Any exception is
        /// swallowed and IsConectou stays unchanged.
        /// </summary>
        public static void ConectarNoChat()
        {
            try
            {
                Connection = new HubConnection(AppSettings.WebApiUrl + @"/np/eventos/chatmobile");

                // A message is added only when it comes from the friend whose chat is open
                // (IsEmailAmigo). ListMessages and IsTela must already be set when it arrives.
                // The handler replaces the one of an earlier connection, and runs on the main
                // thread because the list is on screen.
                OnMessageReceived = (name, message) => Device.BeginInvokeOnMainThread(() =>
                {
                    if (IsEmailAmigo == name)
                    {
                        ListMessages.Add(new FeedChatMensagem { dsEmailEnvio = name, dsMensagem = message, dtEnvio = DateTime.Now, IsTextIn = true });

                        IsTela.AjustaChatParaBaixo();
                        
                    }
                });


                ChatHubProxy = Connection.CreateHubProxy("ChatHub");
                // The server calls "RecebeMensagem" with the sender's email and the text, and
                // these are forwarded through OnMessageReceived.
                ChatHubProxy.On<string, string>("RecebeMensagem", (username, text) => OnMessageReceived?.Invoke(username, text));


                Connection.Headers.Add("dsEmail", UsuarioServices.UsuarioApp.dsEmail);

                
                IsConectou = true;

                Connection.Start().ContinueWith(t => IsConectou = t.Exception == null);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Any error from Stop is ignored, including when no connection was ever created.
        /// </summary>
        public static void DesconetarNoChat()
        {
            try
            {
                Connection.Stop();
            }
            catch
            {
            }
            
        }


        /// <summary>
        /// Connection must already exist, so call this after ConectarNoChat. Each state change
        /// stores the new state's name, for example "Connected".
        /// </summary>
        public void AtualizarStatusConexao()
        {
            Connection.StateChanged +=
                      obj =>
                      {
                          IsStatusConexao = obj.NewState.ToString();
                      };

        }




        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string IsStatusConexao 
        {
            set 
            { 
                _isStatusConexao = value;
                OnPropertyChanged("IsStatusConexao");
            } 

            get 
            { 
                return _isStatusConexao; 
            } 
        }



        public static bool IsConectou
        {
            get; set;
        }

        public static event MessageReceived OnMessageReceived;

        public static string IsEmailAmigo { get; set; }

        public static FrmChat IsTela { get; set; }

        public static BatePapoVM IsTelaBatePapo { get; set; }

        public static ObservableRangeCollection<FeedChatMensagem> ListMessages { get; set; }

    }
}
