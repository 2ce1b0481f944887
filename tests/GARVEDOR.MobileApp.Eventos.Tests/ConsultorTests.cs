/*
 * Drives the consultant's screens end to end. Each test builds a fresh Celular and logs in with
 * the consultant account. It then taps menu items and queues camera reads in Respostas. Finally it
 * checks both the rendered screen and the records the server's Loja holds afterwards. A camera
 * answer must be queued before the tap that triggers the read, because the phone takes one queued
 * answer per question and gets null when the queue is empty.
 */
using System;
using System.Linq;
using Xunit;

namespace GARVEDOR.MobileApp.Eventos.Tests
{
    /// <summary>The consultant's screens (issue 12), as Carla.</summary>
    public class ConsultorTests
    {
        /// <summary>
        /// Static store exposed by WebApi.Servidor; tests read its lists to confirm what the app
        /// actually sent, not only what it displays.
        /// </summary>
        static WebApi.Loja Loja => WebApi.Servidor.Loja;

        /// <summary>
        /// Returns a phone already past the login screen as the consultant; the caller owns it and
        /// must dispose it so the server stops and the data folder is deleted.
        /// </summary>
        static Celular ComoConsultora()
        {
            var c = new Celular();
            c.Entrar("carla@exemplo.com", "carla123");
            return c;
        }

        [Fact]
        public void Consultora_entra_na_sua_home_com_o_login_e_sai_para_o_login()
        {
            using var c = ComoConsultora();
            Assert.Contains("== ConsultorView", c.Tela);
            Assert.Contains("carla@exemplo.com", c.Tela);
            // After a consultant login, the navigation page kept in AppSettings must be the
            // application's main page.
            Assert.Same(AppSettings.Navigator, Xamarin.Forms.Application.Current.MainPage);
            Assert.True(GARVEDOR.MobileApp.Eventos.Services.UsuarioServices.UsuarioApp.flConsultor);
            c.Tocar("Sair");
            Assert.Contains("== LoginView", c.Tela);
        }

        [Fact]
        public void Leitura_agendamento_mostra_o_participante_e_agenda_o_contato()
        {
            using var c = ComoConsultora();
            // No answer is queued yet, so the camera read gets null; the tap stays on the
            // consultant home and raises no alert.
            c.Tocar("Leitura Agendamento");
            Assert.Contains("== ConsultorView", c.Tela);
            Assert.DoesNotContain("== alerta", c.Tela);
            // Queued before the tap so the camera read receives this text, which the server
            // matches to no participant.
            c.Respostas.Enqueue("QR-NINGUEM");
            c.Tocar("Leitura Agendamento");
            Assert.Contains("Participante Não Encontrado !", c.Tela);
            c.Tocar("(Ok)");

            c.Respostas.Enqueue("QR-ANA");
            c.Tocar("Leitura Agendamento");
            Assert.Contains("== AgendarContatoView", c.Tela);
            Assert.Contains("ANA SILVA", c.Tela);
            Assert.Contains("PREFEITURA DE FOZ", c.Tela);
            Assert.Contains("Seminário de Inovação", c.Tela);
            // Carriage returns are stripped so the check that this module name ends its line holds
            // with either newline style.
            Assert.Contains("Planejamento Estratégico\n", c.Tela.Replace("\r", ""));
            c.Fazer($"pick {c.N("escolha")} Gestão de Pessoas");
            // A return date one week ahead, typed as dd/MM/yyyy, is later compared by date only
            // against what the server stored.
            var retorno = DateTime.Today.AddDays(7);
            c.Fazer($"type {c.N("data:")} {retorno:dd/MM/yyyy}");
            c.Fazer($"type {c.N("campo")} ligar na segunda");
            c.Tocar("(AGENDAR)");
            Assert.Contains("Agendamento Concluido Com Sucesso !!", c.Tela);
            c.Tocar("(Ok)");
            Assert.Contains("== ConsultorView", c.Tela);
            var a = Loja.agendamentos.Single();
            // Single also proves exactly one schedule was stored; the tuple checks module 2,
            // participant 1, the return date, the note and the consultant's login as author.
            Assert.Equal((2, 1, retorno, "ligar na segunda", "carla@exemplo.com"), (a.IdModulo, a.idParticipante, a.dtRetorno.Date, a.dsAnotacao, a.dsConsultor));
        }

        [Fact]
        public void Presenca_pontual_confirma_o_participante_do_voucher_escolhido()
        {
            using var c = ComoConsultora();
            c.Tocar("Presença Pontual");
            c.Fazer($"pick {c.N("Selecione o Evento")} Seminário de Inovação");
            c.Fazer($"pick {c.N("Selecione o Evento")} Fórum de Educação");
            // With this event chosen and no voucher selected, no voucher date is shown, and the
            // read below fails to confirm.
            Assert.DoesNotContain("Data Voucher", c.Tela);
            c.Respostas.Enqueue("QR-ANA");
            c.Tocar("(câmera lendo QR code)");
            Assert.Contains("Não Foi Possível Confirmar a Presença Deste Participante - ANA SILVA", c.Tela);
            c.Tocar("(Ok)");
            // The failed read must not have written a presence for voucher 4.
            Assert.DoesNotContain(Loja.presencas, p => p.idVoucher == 4);

            c.Fazer($"pick {c.N("Selecione o Evento")} Congresso de Gestão Pública");
            c.Fazer($"pick {c.N("Selecione o Voucher")} Oficina de Planejamento");
            // Choosing the voucher shows its date, two days before today.
            Assert.Contains($"Data Voucher: {DateTime.Today.AddDays(-2):dd/MM/yyyy}", c.Tela);

            c.Respostas.Enqueue("QR-ANA");
            c.Tocar("(câmera lendo QR code)");
            // Success appears twice: as a toast line in Saida and as an alert on screen; after Ok
            // a confirmed line stays.
            Assert.Contains(">> toast: Participante Confirmado ANA SILVA", c.Saida);
            Assert.Contains("Participante Confirmado ANA SILVA", c.Tela);
            c.Tocar("(Ok)");
            Assert.Contains("Participante Confirmado: ANA SILVA", c.Tela);
            Assert.Contains(Loja.presencas, p => p.idVoucher == 2 && p.idParticipante == 1 && p.dsConsultor == "carla@exemplo.com");
        }

        [Fact]
        public void Presenca_automatica_confirma_pelo_qr_do_voucher()
        {
            using var c = ComoConsultora();
            c.Tocar("Presença Automática");
            Assert.Contains("Aguardando...", c.Tela);
            // A voucher QR the server does not match leaves the screen waiting, with no alert to
            // dismiss.
            c.Respostas.Enqueue("VQ-NENHUM");
            c.Tocar("(câmera lendo QR code)");
            Assert.Contains("Aguardando...", c.Tela);
            c.Respostas.Enqueue("VQ-2-ANA");
            c.Tocar("(câmera lendo QR code)");
            // Newlines are normalised so the bar block can be matched with OK on the line after
            // it.
            Assert.Contains("barra:\n  OK", c.Tela.Replace("\r", ""));
            Assert.Contains(Loja.presencas, p => p.idVoucher == 2 && p.idParticipante == 1);
        }
    }
}
