/*
 * Declares one asynchronous call that returns an event's map as raw bytes.
 */
using System.Threading.Tasks;

namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    public interface IMapaEventoService
    {
        Task<byte[]> GetMapaEventoAsync(int idEvento);
    }
}
