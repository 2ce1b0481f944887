/*
 * Declares asynchronous calls for the logged-in home screen: event data, OneSignal token saving
 * and participant manual by event id, plus password change.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using System.Threading.Tasks;

namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    public interface IHomeLogadoService
    {
        Task<DadosEventoHome> GetDadosEventoHomeLogadoAsync(int idEvento);

        Task<bool> PostSalvarTokenOneSignalAsync(int idEvento);

        Task<string> GetManualParticipanteAsync(int idEvento);

        Task<string> PostAlterarSenhaAsync(Usuario usuario);
    }

}
