/*
 * Serves the consultant screens: it sends a scanned participant QR code, books contact follow-ups,
 * lists events and their vouchers, and confirms attendance. Every call goes to a
 * /Np/Eventos/Api/Consultor route through the authenticated methods of the IRequestService from
 * the DependencyService. Some calls send their data as a request body, and others put it in the
 * query string and post a null body.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Models.Consultor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    class ConsultorService : IConsultorService
    {
        private readonly IRequestService RequestService;

        public ConsultorService()
        {
            RequestService = DependencyService.Get<IRequestService>();
        }

        public async Task<ParticipanteDados> PostQrCodeParticipanteAsync(string QrCodeParticipante)
        {
            var url = AppSettings.WebApiUrl + "/Np/Eventos/Api/Consultor/PostQrParticipante";
            // The QR text itself is passed as the body object, with no wrapper around it.
            var dados = await RequestService.PostAsyncSecure<ParticipanteDados>(url, QrCodeParticipante);
            return dados;
        }

        public async Task<bool> PostAgendamentoContatoAsync(AcompanhamentoContatoDados AcompanhamentoContato)
        {
            var url = AppSettings.WebApiUrl + "/Np/Eventos/Api/Consultor/PostAgendamentoContato";
            var dados = await RequestService.PostAsyncSecure<bool>(url, AcompanhamentoContato);
            return dados;
        }

        public async Task<List<Evento>> GetEventosAsync()
        {
            var url = AppSettings.WebApiUrl + "/Np/Eventos/Api/Consultor/GetEventos";
            var list = await RequestService.GetAsyncSecure<List<Evento>>(url);
            return list;
        }

        public async Task<List<Voucher>> GetVouchersEventoAsync(int p_idEvento)
        {
            var url = $"{AppSettings.WebApiUrl}/Np/Eventos/Api/Consultor/GetVouchersEvento?p_idEvento={p_idEvento}";
            var list = await RequestService.GetAsyncSecure<List<Voucher>>(url);
            return list;
        }

        public async Task<bool> PostConfirmarPresencaParticipanteAsync(int p_idParticipante, int p_idVoucher, string p_tpVoucher)
        {
            // All three values go into the query string and the body is null. For example,
            // participant 5, voucher 9 and type A give
            // ...?p_idParticipante=5&p_idVoucher=9&p_tpVoucher=A.
            var url = $"{AppSettings.WebApiUrl}/Np/Eventos/Api/Consultor/PostConfirmarPresencaParticipante?p_idParticipante={p_idParticipante}&p_idVoucher={p_idVoucher}&p_tpVoucher={p_tpVoucher}";
            var bln = await RequestService.PostAsyncSecure<bool>(url, null);
            return bln;
        }

        public async Task<bool> PostConfirmarPresencaParticipanteAutomaticoAsync(string p_dsQrCode)
        {
            // The code is escaped with Uri.EscapeDataString and a null code becomes an empty
            // value, so any scanned text gives a well-formed URL.
            var url = $"{AppSettings.WebApiUrl}/Np/Eventos/Api/Consultor/PostConfirmarPresencaParticipanteAutomatico?p_dsQrCode={Uri.EscapeDataString(p_dsQrCode ?? string.Empty)}";
            var bln = await RequestService.PostAsyncSecure<bool>(url, null);
            return bln;
        }



    }
}
