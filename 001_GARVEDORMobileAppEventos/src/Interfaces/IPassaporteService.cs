/*
 * Declares one asynchronous call that returns the user's passport for an event.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using System.Threading.Tasks;

namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    public interface IPassaporteService
    {
        Task<PassaporteUsuario> GetPassaporteUsuarioAsync(int idEvento);
    }
}
