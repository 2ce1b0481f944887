/*
 * Async contract that resolves a participant from a QR code, posts a contact follow-up, lists
 * events and an event's vouchers, and confirms attendance either by participant, voucher id and
 * type, or automatically from a QR code.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Models.Consultor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    public interface IConsultorService
    {
        Task<ParticipanteDados> PostQrCodeParticipanteAsync(String QrCodeParticipante);
        Task<Boolean> PostAgendamentoContatoAsync(AcompanhamentoContatoDados AcompanhamentoContato);
        Task<List<Evento>> GetEventosAsync();
        Task<List<Voucher>> GetVouchersEventoAsync(Int32 p_idEvento);
        Task<Boolean> PostConfirmarPresencaParticipanteAsync(Int32 p_idParticipante, Int32 p_idVoucher, string p_tpVoucher);
        Task<Boolean> PostConfirmarPresencaParticipanteAutomaticoAsync(string p_dsQrCode);
    }
}
