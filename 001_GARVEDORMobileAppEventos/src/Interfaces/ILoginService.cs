/*
 * Declares asynchronous account calls: login with user name and password, forgotten password and
 * registration from a Usuario, and a consultant check.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Models.Responses;
using System.Threading.Tasks;

namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    public interface ILoginService
    {
        Task<LoginResponse> PostLoginAsync(string Usuario, string Senha);

        Task<string> PostEsqueceuSenhaAsync(Usuario Content);

        Task<string> PostCadastroAsync(Usuario Content);

        Task<UsuarioBearerToken> GetVerificaConsultor();
    }
}
