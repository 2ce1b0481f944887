/*
 * Declares one asynchronous call that returns the list of notifications for an event id.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    public interface INotificacoesService
    {
        Task<List<Notificacao>> GetNotificacoesAsync(int idEvento);
    }
}
