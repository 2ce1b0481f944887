/*
 * Async contract returning an event's certificate data and, for a participant generation id, the
 * certificate URL as a string.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using System;
using System.Threading.Tasks;

namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    public interface ICertificadosService
    {
        Task<DadosMobileCertificado> GetCertificadosEvento(Int32 idEvento);
        Task<string> GetUrlCertificado(Int32 p_idGeracaoParticipante);
    }
}
