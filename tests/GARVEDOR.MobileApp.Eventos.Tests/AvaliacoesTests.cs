/*
 * Runs xUnit tests against a simulated phone, Celular, through the event app's evaluation and
 * certificate screens. Each test logs in, moves by tapping captions (Tocar) or sending raw
 * commands (Fazer) with item numbers found by N, and reads the rendered text in Tela. It then
 * checks that screen text, the log in Saida, files written under Pasta, or the records the app
 * posted to the in-memory WebApi store. That store is static and shared, and some tests seed or
 * change it before logging in.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace GARVEDOR.MobileApp.Eventos.Tests
{
    /// <summary>Evaluations and certificates (issue 10).</summary>
    public class AvaliacoesTests
    {
        /// <summary>
        /// Shared static store: tests seed data into it before login and afterwards read what the
        /// app posted.
        /// </summary>
        static WebApi.Loja Loja => WebApi.Servidor.Loja;

        /// <summary>
        /// Returns a phone already logged into the event at the given place, as ana unless other
        /// credentials are passed; the caller disposes it with using.
        /// </summary>
        static Celular Em(string local, string email = "ana@exemplo.com", string senha = "ana123")
        {
            var c = new Celular();
            c.EntrarNoEvento(email, senha, local);
            return c;
        }

        /// <summary>The number of a star: the nearest mark up to its answer's caption, after the question.</summary>
        static int Estrela(Celular c, string pergunta, string resposta)
        {
            // Starts the search at the question so a caption that also appears under earlier
            // questions is not matched there; a missing question makes Substring throw.
            var linhas = c.Tela.Substring(c.Tela.IndexOf(pergunta)).Split('\n');
            // First line after the question that holds the answer caption; if none is found, i is
            // -1, Take(0) is empty and Last throws.
            var i = System.Array.FindIndex(linhas, l => l.Contains(resposta));
            // Walks back from the caption to the nearest tappable line at or above it, which is
            // the star belonging to that answer.
            var linha = linhas.Take(i + 1).Last(l => l.Contains("] (toque)"));
            // Takes the digits of the first bracket, so a line "[7] (toque)" gives 7, the number
            // the tap command expects.
            return int.Parse(System.Text.RegularExpressions.Regex.Match(linha, @"\[(\d+)\]").Groups[1].Value);
        }

        [Fact]
        public void Visao_geral_mostra_o_evento_e_as_oficinas_com_seus_estados()
        {
            using var c = new Celular();
            // Seeded before login so workshop 102 shows as already evaluated while the event and
            // the other workshop do not.
            Loja.avaliacoes.Add(new WebApi.Avaliacao { dsEmail = "ana@exemplo.com", idEvento = 1, idOficina = 102 });
            c.EntrarNoEvento("ana@exemplo.com", "ana123", "Foz do Iguaçu");
            c.Tocar("Avaliações");
            // Joins trimmed, non-empty lines with " | " so a caption, its speaker and its status
            // can be matched as one run.
            var linhas = string.Join(" | ", c.Tela.Split('\n').Select(l => l.Trim()).Where(l => l != ""));
            Assert.Contains("Congresso de Gestão Pública | times-square Não Avaliado !", linhas);
            Assert.Contains("Oficina De Planejamento | Paula Souza | times-square Não Avaliado !", linhas);
            Assert.Contains("Oficina De Indicadores | João Pereira | check-square Você Avaliou Obrigado !", linhas);

            // Out of reach, the overview says so and stops loading.
            c.Fazer("back");
            Assert.DoesNotContain("(animação", c.AbrirSemServidor("Avaliações"));
        }

        [Fact]
        public void Avaliar_o_evento_posta_respostas_professores_origem_e_interesses()
        {
            using var c = Em("Foz do Iguaçu");
            c.Tocar("Avaliações");
            c.Tocar("(AVALIAR EVENTO)");
            Assert.Contains("== AvaliarEventoView", c.Tela);
            c.Fazer($"tap {Estrela(c, "organização do evento", "Ótimo")}");
            c.Fazer($"tap {Estrela(c, "conteúdo das palestras", "Bom")}");
            c.Fazer($"tap {Estrela(c, "Paula Souza", "Regular")}");
            // Toggles the item numbered one below the caption's line, the pattern used for every
            // checkbox here.
            c.Fazer($"toggle {c.N("Redes Sociais") - 1}");
            c.Fazer($"toggle {c.N("E-mail") - 1}");
            // E-mail is toggled twice and ends unset, so it is stored as "Não", while Redes
            // Sociais, toggled once, is "Sim".
            c.Fazer($"toggle {c.N("E-mail") - 1}");
            c.Fazer($"toggle {c.N("Seminário de Inovação") - 1}");
            c.Tocar("(AVALIAR EVENTO)");
            Assert.Contains("== AvaliacoesView", c.Tela);
            Assert.Contains("check-square Você Avaliou Obrigado !", c.Tela);

            // The event's own evaluation is the one with no workshop id; Single also fails if the
            // form posted twice.
            var a = Loja.avaliacoes.Single(x => x.idOficina == null);
            // Stars map Ótimo to 5, Bom to 4 and Regular to 3; teacher 11 was left unrated and
            // stays null.
            Assert.Equal(5, a.perguntas[1]);
            Assert.Equal(4, a.perguntas[2]);
            Assert.Equal(3, a.professores[13]);
            Assert.Null(a.professores[11]);
            Assert.Equal("Sim", a.comentario["flRedesSociais"]);
            Assert.Equal("Não", a.comentario["flEmail"]);
            Assert.Equal(new[] { 2 }, a.interesses);
        }

        /// <summary>
        /// Boundary cases: an end day of -15 still opens the form, while -16 and 1 show the notice
        /// instead.
        /// </summary>
        [Theory]
        [InlineData(-15, true)]
        [InlineData(-16, false)]
        [InlineData(1, false)]
        public void Evento_so_e_avaliado_do_termino_ate_quinze_dias_depois(int diaFim, bool permitido)
        {
            using var c = new Celular();
            // Changes the shared event before login so the app loads the new end day.
            Loja.eventos.First(e => e.idEvento == 1).diaFim = diaFim;
            c.EntrarNoEvento("ana@exemplo.com", "ana123", "Foz do Iguaçu");
            c.Tocar("Avaliações");
            c.Tocar("(AVALIAR EVENTO)");
            Assert.Equal(permitido, c.Tela.Contains("== AvaliarEventoView"));
            Assert.Equal(!permitido, c.Tela.Contains("A avaliação do Evento ficará disponível após o término, e poderá ser avaliado em 15 dias."));
        }

        [Fact]
        public void Avaliar_oficina_posta_as_respostas_e_fora_da_janela_avisa()
        {
            using var c = Em("Foz do Iguaçu");
            c.Tocar("Avaliações");
            c.Fazer($"tap {c.N("Oficina De Planejamento")}");
            Assert.Contains("== AvaliarOficinaView", c.Tela);
            c.Fazer($"tap {Estrela(c, "expectativas", "Bom")}");
            c.Fazer($"tap {Estrela(c, "Paula Souza", "Ótimo")}");
            c.Tocar("(AVALIAR OFICINA)");
            Assert.Contains("== AvaliacoesView", c.Tela);
            var a = Loja.avaliacoes.Single(x => x.idOficina == 101);
            Assert.Equal(4, a.perguntas[1]);
            // Question 2 was never tapped, so it is posted as null rather than a score.
            Assert.Null(a.perguntas[2]);
            Assert.Equal(5, a.professores[13]);
            // Line ends are normalised so the caption is found followed by a bare newline.
            Assert.Contains("Oficina De Planejamento\n", c.Tela.Replace("\r", ""));
            // Searches only after the workshop caption so the status checked is that workshop's
            // own.
            Assert.Contains("check-square Você Avaliou Obrigado !", c.Tela.Substring(c.Tela.IndexOf("Oficina De Planejamento")));

            c.Fazer("back");
            c.Tocar("Sair");
            // Switches to the Cascavel event, whose workshop is refused with the not-yet-started
            // notice.
            c.Fazer($"item {c.N("Cascavel")}");
            c.Tocar("Avaliações");
            c.Fazer($"tap {c.N("Oficina De Prototipação")}");
            c.Tocar("(AVALIAR OFICINA)");
            Assert.Contains("A avaliação da oficina ficará disponível após o início, e poderá ser avaliada em 15 dias.", c.Tela);
        }

        [Fact]
        public void Certificados_do_evento_e_das_oficinas_sao_vistos_e_baixados()
        {
            using var c = Em("Foz do Iguaçu");
            c.Tocar("Certificados");
            Assert.Contains("check-square Disponível !", c.Tela);
            c.Tocar("(eye)");
            Assert.Contains("== CertificadoView", c.Tela);
            // The viewer shows the certificate path URL-encoded, with slashes written as %2F.
            Assert.Contains("arquivos%2Fcertificado%2F1", c.Tela);
            c.Fazer("back");
            c.Tocar("(download)");
            var geral = Path.Combine(c.Pasta, "Downloads", "CertificadoGeral.pdf");
            // Downloading writes the PDF under Pasta/Downloads and shares it, which the phone logs
            // in Saida.
            Assert.Contains($">> compartilhar: : {geral}", c.Saida);
            Assert.Contains("ANA SILVA participou do evento Congresso de Gestão Pública", File.ReadAllText(geral));

            c.Fazer($"tap {c.N("OFICINA DE PLANEJAMENTO")}");
            Assert.Contains("arquivos%2Fcertificado%2F2", c.Tela);
            c.Fazer("back");
            // Taps the item one line below the workshop caption, the download action for that
            // certificate.
            c.Fazer($"tap {c.N("OFICINA DE PLANEJAMENTO") + 1}");
            var oficina = Path.Combine(c.Pasta, "Downloads", "CertificadoOficina.pdf");
            Assert.Contains($">> compartilhar: : {oficina}", c.Saida);
            Assert.Contains("da oficina OFICINA DE PLANEJAMENTO, 4 horas", File.ReadAllText(oficina));
        }

        [Fact]
        public void Sem_certificado_do_evento_o_estado_e_nao_disponivel()
        {
            // Bruno has no event certificate, so the status is unavailable and no download action
            // is shown.
            using var c = Em("Foz do Iguaçu", "bruno@exemplo.com", "bruno123");
            c.Tocar("Certificados");
            Assert.Contains("times-square Não Disponível !", c.Tela);
            Assert.DoesNotContain("(download)", c.Tela);
        }
    }
}
