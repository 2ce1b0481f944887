/*
 * Groups the calls of the signed-in home screen: event home data, registering this device for push
 * notifications, the participant manual link and a password change. All of them go to
 * /GARVEDOR/Eventos/Api routes through the authenticated IRequestService methods from the
 * DependencyService.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    public class HomeLogadoService : IHomeLogadoService
    {
        private readonly IRequestService RequestService;

        public HomeLogadoService()
        {
            RequestService = DependencyService.Get<IRequestService>();
        }

        #region Home Logado Services

        public async Task<DadosEventoHome> GetDadosEventoHomeLogadoAsync(int idEvento)
        {

            var url = $"{AppSettings.WebApiUrl}/GARVEDOR/Eventos/Api/Eventos/GetHomeMaster/{idEvento}";
            var dadosEventoHome = await RequestService.GetAsyncSecure<DadosEventoHome>(url);
            return dadosEventoHome;

        }

        public async Task<bool> PostSalvarTokenOneSignalAsync(int idEvento)
        {
            var url = AppSettings.WebApiUrl + "/GARVEDOR/Eventos/Api/Notificacoes/";

            // Ties the event and the signed-in user's email to this device. cdImei takes the
            // DeviceInfo plugin's device Id and cdPlayerToken takes the token from PushServices.
            // UsuarioServices.UsuarioApp must be set first.
            var Dados = new TokenOneSignalRequest
            {
                idEvento = idEvento,
                dsEmail = UsuarioServices.UsuarioApp.dsEmail,
                cdImei = Plugin.DeviceInfo.CrossDeviceInfo.Current.Id,
                cdPlayerToken = PushServices.GetUserPushToken()
            };

            return await RequestService.PostAsyncSecure<bool>(url, Dados);
        }

        public async Task<string> GetManualParticipanteAsync(int idEvento)
        {
            var url = $"{AppSettings.WebApiUrl}/GARVEDOR/Eventos/Api/Materiais/GetManualParticipante/{idEvento}";
            var urlManual = await RequestService.GetAsyncSecure<string>(url);
            return urlManual;
        }

        public async Task<string> PostAlterarSenhaAsync(Usuario usuario)
        {
            var url = AppSettings.WebApiUrl + "/GARVEDOR/Eventos/Api/Usuario/AlteraSenhaUsuario";
            // The whole Usuario object is posted, and the server's reply comes back as a string.
            return await RequestService.PostAsyncSecure<string>(url, usuario);
        }

        #endregion
    }
}
