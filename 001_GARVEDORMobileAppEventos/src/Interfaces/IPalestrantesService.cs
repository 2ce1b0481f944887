/*
 * Declares one asynchronous call that returns the list of speakers for an event id.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    public interface IPalestrantesService
    {
        Task<List<Palestrante>> GetPalestrantesAsync(int idEvento);
    }
}
