using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    public class PassaporteService : IPassaporteService
    {
        readonly IRequestService RequestService;

        /// <summary>
        /// The request service is looked up once here; creating this before registration leaves the
        /// field unset.
        /// </summary>
        public PassaporteService()
        {
            RequestService = DependencyService.Get<IRequestService>();
        }
        public async Task<PassaporteUsuario> GetPassaporteUsuarioAsync(int idEvento)
        {
            // The login comes from the current app user's email, escaped into the query string, so
            // a signed-in user must be set before this call.
            string uri = AppSettings.WebApiUrl + "/GARVEDOR/Eventos/Api/Usuario/GetDadosUsuarioEventos/?p_dslogin=" + Uri.EscapeDataString(UsuarioServices.UsuarioApp.dsEmail ?? string.Empty) + "&p_idevento=" + idEvento;

            return await RequestService.GetAsyncSecure<PassaporteUsuario>(uri);
        }
    }
}
