/*
 * Async contract with three parameterless calls, each returning a list of Evento: general, Meus
 * and Imperdiveis.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    public interface IEventosService
    {
        Task<List<Evento>> GetEventosAsync();
        Task<List<Evento>> GetMeusEventosAsync();
        Task<List<Evento>> GetEventosImperdiveisAsync();
    }
}
