/*
 * Async contract for agenda data: a participant's agenda list for an event id, and single Oficina
 * records, which GetPalestraAsync also returns.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    public interface IAgendaService
    {
        Task<List<DadosAgendaParticipante>> GetAgendaParticipanteAsync(Int32 idEvento);
        Task<Oficina> GetOficinaAsync(Int32 idOficina);
        Task<Oficina> GetPalestraAsync(Int32 idPalestraPlenaria);
    }
}
