/*
 * Performs account calls against the web API: password-grant login at the token endpoint, password
 * recovery, registration, and reading the claims of the current token. Each call goes through the
 * IRequestService resolved in the constructor. Each one swallows any exception and returns a
 * fallback value instead. The fallbacks are null for login, a fixed message string for recovery
 * and registration, and a non-consultant token for the claims lookup, so callers must check for
 * these values rather than catch exceptions.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using System;
using System.Threading.Tasks;
using GARVEDOR.MobileApp.Eventos.Models;
using Xamarin.Forms.Internals;
using Xamarin.Forms;
using GARVEDOR.MobileApp.Eventos.Models.Responses;
using System.Net.Http;
using System.Collections.Generic;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    public class LoginService : ILoginService
    {
        readonly IRequestService RequestService;

        public LoginService()
        {
            RequestService = DependencyService.Get<IRequestService>();
        }
  
       public async Task<LoginResponse> PostLoginAsync(string p_Usuario, string p_Senha)
        {
            // These are the form fields of a password grant. NewRefreshToken and
            // VerificaConexoesAtivas are always sent as the literal "false".
            List<KeyValuePair<string, string>> formContent = new List<KeyValuePair<string, string>>()
                {
                    new KeyValuePair<string,string>("username", p_Usuario),
                    new KeyValuePair<string,string>("password", p_Senha),
                    new KeyValuePair<string,string>("grant_type", "password"),
                    new KeyValuePair<string,string>("platform_origin", "NPEvents.Mobile"),
                    new KeyValuePair<string, string>("NewRefreshToken", "false"),
                    new KeyValuePair<string, string>("VerificaConexoesAtivas", "false"),
                };
             try
            {
                var _UrlArquivo = AppSettings.WebApiUrl + "/GARVEDOR/Eventos/token";
                // The key/value pairs go to PostAsyncHeader instead of an object body, unlike the
                // other posts in this class.
                var Retorno = await RequestService.PostAsyncHeader<LoginResponse>(_UrlArquivo, formContent);
                return Retorno;
            }
            catch 
            {

                // Every exception ends up as null, so a caller cannot tell a network error from
                // any other failure.
                return null;
            }


           
        }
     
        public async Task<string> PostEsqueceuSenhaAsync (Usuario Content )
        {
            try
            {
                var _UrlArquivo = AppSettings.WebApiUrl + "/GARVEDOR/eventos/api/Usuario/recuperasenha/";
                // The server's string reply is returned as is, and callers can show it as the
                // message.
                var Retorno = await RequestService.PostAsync<string>(_UrlArquivo, Content);
                return Retorno;
            }
            catch
            {

                return "Não foi possivel recuperar sua senha.";
            }


        }
        public async Task<string> PostCadastroAsync(Usuario Content)
        {
            try
            {
                var _UrlArquivo = AppSettings.WebApiUrl + "/GARVEDOR/eventos/api/Usuario/CadastraUsuario/";
                var Retorno = await RequestService.PostAsync<string>(_UrlArquivo, Content);
                return Retorno;
            }
            catch
            {

                return "Não foi possivel recuperar sua senha.";
            }


        }

        public async Task<UsuarioBearerToken> GetVerificaConsultor()
        {
            try
            {
                
                var _UrlArquivo = AppSettings.WebApiUrl + "/GARVEDOR/Eventos/Api/Usuario/GetClaimsToken";
                var Retorno = await RequestService.GetAsyncSecure<UsuarioBearerToken>(_UrlArquivo);
                return Retorno;
            }
            catch 
            {

                // On failure the user is treated as not a consultant, so the call yields a value
                // instead of throwing.
                return new UsuarioBearerToken() { flConsultor=false};
            }
        }
    }
}
