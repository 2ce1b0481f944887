/*
 * Decides whether a saved session can be reused and keeps its access token current. VerificaLogin
 * loads the stored user through UsuarioServices and calls VerificaToken only if that user was
 * logged in with remember-me set. VerificaToken renews the token through RenovarToken once the
 * stored expiry has passed, and logs the user out with a message if renewal fails. RenovarToken
 * posts a refresh_token grant and, on success, writes the new token fields into
 * UsuarioServices.UsuarioApp and saves it. All three methods share that static user, so the stored
 * user must be loaded first for the checks to mean anything.
 */
using Newtonsoft.Json;
using GARVEDOR.MobileApp.Eventos.Services;
using System;
using System.Threading.Tasks;
using GARVEDOR.MobileApp.Eventos.Models;
using Xamarin.Forms.Internals;
using Xamarin.Forms;
using GARVEDOR.MobileApp.Eventos.Models.Responses;
using System.Collections.Generic;
namespace GARVEDOR.MobileApp.Eventos.Services
{
    [Preserve(AllMembers = true)]
    public static class LoginServices
    {
        public static async Task<bool> VerificaLogin()
        {
           UsuarioServices.CarregaUsuario();
           // Both flags are required, so a logged-in user without remember-me gets false and must
           // sign in again.
           if (UsuarioServices.UsuarioApp.flLogado && UsuarioServices.UsuarioApp.flLembrarMe)
            {
                
                #region relogar - apenas valida se o token ainda e valido no servidor 
                if (await VerificaToken())
                {
                    return true;
                }
                else
                {
                    return false;
                }
                #endregion
            }
            return false;
        }

        public static async Task<bool> VerificaToken()
        {
            // expires_in holds an absolute local time set by RenovarToken, not a duration, and a
            // token at exactly that moment counts as expired.
            if(DateTime.Now>=UsuarioServices.UsuarioApp.expires_in)
            {
                if (await RenovarToken())
                {
                    return true;
                }
                else
                {
                    await DialogServices.MostrarMensagem("AVISO", "Você Precisa Fazer o Login Novamente!");
                    // DeslogarUsuario also replaces MainPage with the login view, so the caller is
                    // already on the login screen when false comes back.
                    UsuarioServices.DeslogarUsuario();
                    return false;
                }
            }
            
            return  true;
        }

        /// <summary>
        /// Renewal sends the refresh token saved at login; the password is never kept on the device.
        /// </summary>
        public static async Task<bool> RenovarToken()
        {
            List<KeyValuePair<string, string>> formContent = new List<KeyValuePair<string, string>>()
                {
                    new KeyValuePair<string,string>("refresh_token", UsuarioServices.UsuarioApp.refresh_token ?? string.Empty),
                    new KeyValuePair<string,string>("grant_type", "refresh_token"),
                    new KeyValuePair<string,string>("platform_origin", "NPEvents.Mobile"),
                    new KeyValuePair<string, string>("NewRefreshToken", "false"),
                    new KeyValuePair<string,string>("VerificaConexoesAtivas", "false"),
                };
            LoginResponse RetornoJsonApi = new LoginResponse();
          
            try
            {
                // This goes through the static JsonServices helper, with the base URL and the path
                // passed separately, and not through IRequestService.
                RetornoJsonApi = await JsonServices.PostAsyncHeader<LoginResponse>(AppSettings.WebApiUrl, "/GARVEDOR/Eventos/token", formContent);
            }
            catch 
            {
            }
            if (!string.IsNullOrEmpty(RetornoJsonApi.access_token))
            {
                UsuarioServices.UsuarioApp.access_token = RetornoJsonApi.access_token;
                UsuarioServices.UsuarioApp.token_type = RetornoJsonApi.token_type;
                // For example, an expires_in of "3600" received at 10:00:00 stores 11:00:00.
                UsuarioServices.UsuarioApp.expires_in =  DateTime.Now.AddSeconds(Convert.ToInt32(RetornoJsonApi.expires_in));
                UsuarioServices.UsuarioApp.flLogado = true;
                // Only access_token, token_type, expiry and flLogado change, so the refresh_token
                // saved at login is kept for the next renewal.
                UsuarioServices.SalvarUsuario(UsuarioServices.UsuarioApp);
                return true;
            }
            else
            {
                return false;
            }

        }
    }
}
