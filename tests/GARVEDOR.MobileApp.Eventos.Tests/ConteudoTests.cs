/*
 * Covers the content screens reached from an event home: agenda, talk and workshop details, and
 * materials with viewing, download and notes. It also covers the participant manual, speakers,
 * notifications, passport, map, location and GameGov. Most tests start from NoCongresso, which
 * logs in as the participant and opens the Foz do Iguaçu event. Tests change server state through
 * WebApi.Servidor.Loja, or make the server unreachable through Celular. They then check the
 * screen, the Saida log and files under the phone's data folder.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace GARVEDOR.MobileApp.Eventos.Tests
{
    /// <summary>The event's content screens (issue 9), logged in as Ana in the congress.</summary>
    public class ConteudoTests
    {
        /// <summary>
        /// Returns a phone already on the event home; the caller disposes it.
        /// </summary>
        static Celular NoCongresso()
        {
            var c = new Celular();
            c.EntrarNoEvento("ana@exemplo.com", "ana123", "Foz do Iguaçu");
            return c;
        }

        static string Linha(string tela, string texto) => tela.Split('\n').First(l => l.Contains(texto));

        [Fact]
        public void Agenda_agrupada_por_dia_e_atualizar_mostra_o_que_o_servidor_mudou()
        {
            using var c = NoCongresso();
            c.Tocar("Agenda");
            var hoje = DateTime.Today;
            // Agenda rows are grouped by day: the header for three days ago shows the pt-BR
            // weekday name, a bar, the day of month and then "de" before the month.
            Assert.Contains($"{hoje.AddDays(-3).ToString("dddd", new System.Globalization.CultureInfo("pt-BR"))} | {hoje.AddDays(-3):dd} de", c.Tela);
            Assert.Contains("Credenciamento | Presença Confirmada", c.Tela);
            Assert.Contains("Oficina De Planejamento", c.Tela);
            var planejamento = c.Tela.IndexOf("Oficina De Planejamento");
            // The 80 characters after the workshop title serve as its row; before the refresh that
            // row shows no confirmed presence.
            Assert.DoesNotContain("Presença Confirmada", c.Tela.Substring(planejamento, 80));

            // A presence added on the server for voucher 2 and participant 1 appears only once the
            // list's refresh reloads the agenda.
            WebApi.Servidor.Loja.presencas.Add(new WebApi.Presenca { idVoucher = 2, idParticipante = 1 });
            c.Fazer($"refresh {c.N("lista")}");
            planejamento = c.Tela.IndexOf("Oficina De Planejamento");
            Assert.Contains("Presença Confirmada", c.Tela.Substring(planejamento, 80));
        }

        [Fact]
        public void Detalhes_da_oficina_com_carga_horaria_e_da_palestra_sem()
        {
            using var c = NoCongresso();
            c.Tocar("Agenda");
            c.Fazer($"tap {c.N("Oficina De Planejamento")}");
            Assert.Contains("== pop-up OficinaView", c.Tela);
            Assert.Contains("Oficina: ", c.Tela);
            Assert.Contains("Paula Souza", c.Tela);
            Assert.Contains("Sala 2", c.Tela);
            Assert.Contains("Carga Horária: ", c.Tela);
            // Closes the pop-up so the next tap lands on the agenda again.
            c.Fazer("back");
            c.Fazer($"tap {c.N("Abertura: O Futuro Da Gestão")}");
            Assert.Contains("Palestra: ", c.Tela);
            Assert.Contains("Auditório Principal", c.Tela);
            Assert.DoesNotContain("Carga Horária", c.Tela);
        }

        [Fact]
        public void Palestras_e_oficinas_levam_aos_seus_materiais()
        {
            using var c = NoCongresso();
            c.Tocar("Materiais");
            Assert.Contains("user-tie | Palestras", c.Tela);
            Assert.Contains("calendar-alt | Oficinas", c.Tela);
            c.Fazer($"tap {c.N("Oficina De Planejamento")}");
            Assert.Contains("== MateriaisView", c.Tela);
            Assert.Contains("Apostila de Planejamento", c.Tela);
            Assert.Contains("Planilha Modelo", c.Tela);
            c.Fazer("back");
            c.Fazer($"tap {c.N("Painel De Encerramento")}");
            // This talk has no materials, so the list shows the empty notice.
            Assert.Contains("Nenhum Materiais Disponível.", c.Tela);
        }

        [Fact]
        public void Material_visualizar_abre_o_leitor_e_download_salva_e_compartilha_o_arquivo()
        {
            using var c = NoCongresso();
            c.Tocar("Materiais");
            c.Fazer($"tap {c.N("Oficina De Planejamento")}");
            c.Fazer($"tap {c.N("(eye)")}");
            Assert.Contains("== MaterialView", c.Tela);
            // The viewer shows the file path URL-encoded, with the slash as %2F.
            Assert.Contains("arquivos%2Fapostila-planejamento.pdf", c.Tela);
            c.Fazer("back");
            c.Fazer($"tap {c.N("(download)")}");
            Assert.Contains("== MateriaisView", c.Tela);
            // Download writes the file under Downloads in the data folder and passes that path to
            // sharing; its content must match the server's file.
            var arquivo = Path.Combine(c.Pasta, "Downloads", "Material2.pdf");
            Assert.Contains($">> compartilhar: : {arquivo}", c.Saida);
            Assert.Contains("Apostila da Oficina de Planejamento.", File.ReadAllText(arquivo));
        }

        [Fact]
        public void Anotacoes_novas_salvas_removidas_e_compartilhadas_no_feed()
        {
            using var c = NoCongresso();
            var loja = WebApi.Servidor.Loja;
            c.Tocar("Materiais");
            c.Fazer($"tap {c.N("Oficina De Planejamento")}");
            c.Fazer($"tap {c.N("(eye)")}");
            c.Tocar("NOVA ANOTAÇÃO");
            c.Fazer($"type {c.N("campo")} ler o capítulo 2");
            c.Tocar("Salvar");
            // Saving the first note creates exactly one server note, linked to material 2.
            Assert.Equal(2, loja.anotacoes.Single().idMaterial);
            c.Fazer("back");

            // The notes list for the material shows the note saved from the viewer.
            c.Fazer($"tap {c.N("(sticky-note)")}");
            Assert.Contains("campo '': ler o capítulo 2", c.Tela);
            c.Tocar("Nova Anotação");
            c.Fazer($"type {c.N("campo")} revisar metas");
            // With the server unreachable, saving fails with an alert; once it is back, the same
            // unsaved note is saved on the next tap.
            c.ServidorFora();
            c.Tocar("Salvar");
            Assert.Contains("Ocorreu Um Problema Ao Salvar Sua Anotação", c.Tela);
            c.Tocar("(Ok)");
            c.ServidorDeVolta();
            c.Tocar("Salvar");
            var nova = loja.anotacoes.Single(a => a.dsAnotacao == "revisar metas");
            c.Fazer($"type {c.N("campo")} revisar metas do ano");
            c.Tocar("Salvar");
            // Editing and saving again updates that note in place, so the server still holds two
            // notes.
            Assert.Equal("revisar metas do ano", loja.anotacoes.Single(a => a.idAnotacaoMaterial == nova.idAnotacaoMaterial).dsAnotacao);
            Assert.Equal(2, loja.anotacoes.Count);

            c.Tocar("Compartilhar");
            c.Tocar("(Sim)");
            Assert.Contains("Anotação Compartilhada No Feed.", c.Tela);
            c.Tocar("(Ok)");
            // The feed post carries both the material title and the note text.
            Assert.Contains("Apostila de Planejamento", loja.posts.Last().dsPublicacao);
            Assert.Contains("revisar metas do ano", loja.posts.Last().dsPublicacao);

            c.Tocar("times");
            Assert.DoesNotContain("revisar metas", c.Tela);
            // Removing the edited note takes it off the screen and deletes it on the server.
            Assert.DoesNotContain(loja.anotacoes, a => a.idAnotacaoMaterial == nova.idAnotacaoMaterial);

            // A note never saved leaves the list without asking the server.
            c.Tocar("Nova Anotação");
            // The unsaved note adds a second remove icon; removing it leaves one icon and the
            // server's single note untouched.
            Assert.Equal(2, c.Tela.Split('\n').Count(l => l.Contains("(toque) times")));
            c.Tocar("times");
            Assert.Single(c.Tela.Split('\n'), l => l.Contains("(toque) times"));
            Assert.Single(loja.anotacoes);
        }

        [Fact]
        public void Manual_do_participante_abre_e_baixa()
        {
            using var c = NoCongresso();
            c.Tocar("Manual do Participante");
            Assert.Contains("arquivos%2Fmanual-1.pdf", c.Tela);
            c.Tocar("(Download)");
            // The manual is saved as ManualParticipante.pdf under Downloads and then shared.
            Assert.Contains($">> compartilhar: : {Path.Combine(c.Pasta, "Downloads", "ManualParticipante.pdf")}", c.Saida);
        }

        [Fact]
        public void Palestrantes_com_fotos_e_suas_referencias()
        {
            using var c = NoCongresso();
            c.Tocar("Palestrantes");
            Assert.Contains("imagem: https://fotos.example/maria.png", c.Tela);
            c.Fazer($"tap {c.N("Paula Souza")}");
            Assert.Contains("== pop-up DadosPalestranteView", c.Tela);
            Assert.Contains("Especialista em planejamento estratégico.", c.Tela);
        }

        [Fact]
        public void Notificacoes_com_data_hora_titulo_e_mensagem_ou_aviso_de_nenhuma()
        {
            using var c = NoCongresso();
            c.Tocar("Notificações");
            Assert.Contains($"{DateTime.Today.AddDays(-2):dd/MM/yyyy} | 13:00 | Mudança de sala | A Oficina de Planejamento será na Sala 2.", c.Tela);
            c.Fazer("back");
            c.Tocar("Sair");
            // After leaving, this other event has no notifications, so the empty notice shows.
            c.Fazer($"item {c.N("Cascavel")}");
            c.Tocar("Notificações");
            Assert.Contains("Nenhuma Notificação.", c.Tela);

            c.Fazer("back");
            // With the server unreachable, once the alert is dismissed no loading animation is
            // left on screen.
            Assert.DoesNotContain("(animação", c.AbrirSemServidor("Notificações"));
        }

        [Fact]
        public void Passaporte_com_nome_evento_datas_e_o_qr_do_codigo()
        {
            // An e-mail with a plus sign reaches the server as it is.
            using var c = new Celular();
            // The server account's e-mail is changed first, so login with the plus-sign address
            // succeeds only if the app sends it unaltered.
            WebApi.Servidor.Loja.UsuarioPorEmail("ana@exemplo.com").dsEmail = "ana+eventos@exemplo.com";
            c.EntrarNoEvento("ana+eventos@exemplo.com", "ana123", "Foz do Iguaçu");
            c.Tocar("Passaporte");
            Assert.Contains("código QR_CODE: PASS-ANA", c.Tela);
            Assert.Contains("ANA SILVA", c.Tela);
            Assert.Contains("Congresso de Gestão Pública", c.Tela);
            // The passport shows the event's span, from three days ago to yesterday.
            Assert.Contains($"{DateTime.Today.AddDays(-3):dd} a {DateTime.Today.AddDays(-1):dd} de", c.Tela);
        }

        [Fact]
        public void Mapa_mostra_a_imagem_do_servidor_e_localizacao_e_gamegov_suas_paginas()
        {
            using var c = NoCongresso();
            c.Tocar("Mapa do Evento");
            // The expected size is the decoded length of the stored base64 map, so the screen must
            // show the image bytes unchanged.
            var bytes = Convert.FromBase64String(WebApi.Servidor.Loja.arquivos["mapa-1.png"].base64).Length;
            Assert.Contains($"imagem: ({bytes} bytes, PNG)", c.Tela);
            c.Fazer("back");
            // The map also opens with the server unreachable, showing the connection alert; the
            // server is then restored for the next screens.
            c.AbrirSemServidor("Mapa do Evento");
            c.Fazer("back");
            c.ServidorDeVolta();
            c.Tocar("Localização");
            Assert.Contains("página: https://www.google.com.br/maps/place/", c.Tela);
            c.Fazer("back");
            c.Tocar("GameGov");
            Assert.Contains("página: https://gamification.example/", c.Tela);
        }
    
        [Fact]
        public void Download_que_falha_nao_compartilha_nada()
        {
            using var c = NoCongresso();
            // Removing the file from the server makes the material download fail; nothing may be
            // shared and no file may be left behind.
            WebApi.Servidor.Loja.arquivos.Remove("apostila-planejamento.pdf");
            c.Tocar("Materiais");
            c.Fazer($"tap {c.N("Oficina De Planejamento")}");
            c.Fazer($"tap {c.N("(download)")}");
            Assert.DoesNotContain(c.Saida, s => s.StartsWith(">> compartilhar"));
            Assert.False(File.Exists(Path.Combine(c.Pasta, "Downloads", "Material2.pdf")));
        }
    }
}
