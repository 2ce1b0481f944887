/*
 * Async contract for evaluating an event and its Oficinas. It fetches DadosEventoAvaliado, fetches
 * and posts the event's form, lists the event's Oficinas and their professors, and fetches and
 * posts one Oficina's form, with each post returning a bool.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Models.Responses;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    public interface IAvaliacoesService
    {
        Task<DadosEventoAvaliado> GetEventoAvaliadoAsync(Int32 idEvento);
        /// <summary>
        /// The event form type is taken from Models, while the Oficina form type on the lines below
        /// comes from Models.Responses.
        /// </summary>
        Task<GARVEDOR.MobileApp.Eventos.Models.ResponseGetEventoAvaliacao> GetEventoAvaliacaoAsync(Int32 idEvento);
        Task<bool> PostEventoAvaliacaoAsync(Int32 idEvento, GARVEDOR.MobileApp.Eventos.Models.ResponseGetEventoAvaliacao AvaliacaoEvento);
        Task<List<DadosAvaliacaoOficina>> GetOficinasAsync(Int32 idEvento);
        Task<GARVEDOR.MobileApp.Eventos.Models.Responses.ResponseGetOficinaAvaliacao> GetOficinaAvaliacaoAsync(Int32 idEvento, Int32 idOficina);
        Task<List<DadosAvaliacaoProfessor>> GetOficinaProfessores(Int32 idEvento, Int32 idOficina);
        Task<bool> PostOficinaAvaliacaoAsync(Int32 idEvento, Int32 idOficina, GARVEDOR.MobileApp.Eventos.Models.Responses.ResponseGetOficinaAvaliacao PostOficinaAvaliacao);

    }
}
