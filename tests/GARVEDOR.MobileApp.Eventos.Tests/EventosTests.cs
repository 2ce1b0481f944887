/*
 * Drives the app end to end through a Celular instance, sending it text commands (Fazer, Tocar,
 * Digitar, Entrar) and reading the rendered screen as text from Tela. The tests also read or
 * change the server's store through WebApi.Servidor.Loja, and check UsuarioServices.UsuarioApp,
 * the app's static current-user object. Each test creates its own Celular in a using block, so it
 * is disposed when the test ends. Several tests take the server away with ServidorFora, or restart
 * with Ligar and Celular.Fora(), and require Erros to stay false, with Saida joined as the failure
 * message.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GARVEDOR.MobileApp.Eventos.Tests
{
    /// <summary>Event lists, opening an event, its home, password change and leaving (issue 8).</summary>
    public class EventosTests
    {
        [Fact]
        public void Lista_publica_no_login_e_abas_meus_eventos_e_imperdiveis_com_busca()
        {
            using var c = new Celular();
            // Before any login, tab 2 must list both public events.
            c.Fazer("tab 2");
            Assert.Contains("Curitiba - PR", c.Tela);
            Assert.Contains("Cascavel - PR", c.Tela);

            c.Fazer("tab 1");
            // After login, the first tab holds only this user's events, so the Foz do Iguaçu event
            // shows and the Curitiba one does not.
            c.Entrar("ana@exemplo.com", "ana123");
            Assert.Contains("Foz do Iguaçu - PR", c.Tela);
            Assert.DoesNotContain("Curitiba - PR", c.Tela);
            // A partial search term keeps the Cascavel event and drops the Foz do Iguaçu one.
            c.Digitar("Localizar evento", "SEMIN");
            Assert.Contains("Cascavel - PR", c.Tela);
            Assert.DoesNotContain("Foz do Iguaçu - PR", c.Tela);

            // The Imperdíveis tab has a list of its own, with the Curitiba event in and the
            // Cascavel event out.
            c.Tocar("Imperdíveis");
            Assert.Contains("Curitiba - PR", c.Tela);
            Assert.DoesNotContain("Cascavel - PR", c.Tela);

            // A list that could not load filters to nothing.
            c.Ligar(api: Celular.Fora());
            // The app was restarted against an API from Celular.Fora(), so the list never loaded,
            // and searching that unloaded list must not raise any error.
            c.Digitar("Localizar evento", "SEMIN");
            Assert.False(c.Erros, string.Join("\n", c.Saida));
        }

        [Fact]
        public void Meus_eventos_vazio_avisa_e_depois_mostra_a_lista_quando_ha_eventos()
        {
            using var c = new Celular();
            // This user starts linked to no event, so the empty message shows instead of a list.
            c.Entrar("elisa@exemplo.com", "elisa123");
            Assert.Contains("Não Está Vinculado Com Nenhum Evento", c.Tela);
            // Event 2 is linked straight in the server store, so the refresh button must fetch
            // again rather than keep the first empty answer.
            WebApi.Servidor.Loja.UsuarioPorEmail("elisa@exemplo.com").eventos.Add(2);
            c.Tocar("(ATUALIZAR MEUS EVENTOS)");
            Assert.Contains("Cascavel - PR", c.Tela);
            Assert.DoesNotContain("Não Está Vinculado Com Nenhum Evento", c.Tela);
        }

        [Fact]
        public void Abrir_evento_meu_vai_a_home_e_publico_abre_o_site_ou_avisa_que_vem_em_breve()
        {
            using var c = new Celular();
            c.Fazer("tab 2");
            c.Fazer($"item {c.N("Foz do Iguaçu")}");
            // A public event with a site opens NavegadorView on that event's page.
            Assert.Contains("== NavegadorView", c.Tela);
            Assert.Contains("página: https://congresso.example", c.Tela);
            c.Tocar("(angle-left)");
            c.Fazer($"item {c.N("Cascavel")}");
            // A public event without a site gives the coming-soon alert instead, which is then
            // dismissed with Ok.
            Assert.Contains("Em breve vamos adicionar novas informaçoes sobre este Evento.", c.Tela);
            c.Tocar("(Ok)");

            c.Fazer("tab 1");
            // Entering one of the user's own events fills the selected id, the name and the end
            // date on the current user; the expected end date is yesterday, so it is computed from
            // the day the test runs.
            c.EntrarNoEvento("ana@exemplo.com", "ana123", "Foz do Iguaçu");
            var usuario = GARVEDOR.MobileApp.Eventos.Services.UsuarioServices.UsuarioApp;
            Assert.Equal(1, usuario.idEventoSelecionado);
            Assert.Equal("Congresso de Gestão Pública", usuario.nmEvento);
            Assert.Equal(DateTime.Today.AddDays(-1), usuario.dtFimEvento);
        }

        [Fact]
        public void Home_do_evento_mostra_os_dados_posta_o_token_e_cada_item_do_menu_abre_sua_tela()
        {
            using var c = new Celular();
            c.EntrarNoEvento("ana@exemplo.com", "ana123", "Cascavel");
            // The home shows the user's photo, the event image and the next activity as day/month
            // hour:minute plus a title; either title is accepted, since which one comes next
            // depends on the time of the run.
            Assert.Contains("imagem: https://fotos.example/ana.png", c.Tela);
            Assert.Contains("imagem: https://fotos.example/seminario.png", c.Tela);
            Assert.Contains("Próxima atividade: ", c.Tela);
            Assert.Matches(@"Próxima atividade: \d\d/\d\d \d\d:\d\d - (TENDÊNCIAS EM INOVAÇÃO|OFICINA DE PROTOTIPAÇÃO)", c.Tela);
            // Opening the home posts exactly one push token, for event 2, built as player-
            // followed by the installation id.
            var push = WebApi.Servidor.Loja.tokensPush.Single();
            Assert.Equal(2, push.idEvento);
            Assert.Equal("player-" + Stubs.Aparelho.IdInstalacao, push.cdPlayerToken);

            // Each menu label is paired with the view it must open, and after each visit back must
            // land on HomeLogadoView again, so every entry is tried from the same home.
            var telas = new (string menu, string tela)[]
            {
                ("Notificações", "NotificacoesView"), ("Agenda", "AgendaView"), ("Feed", "FrmFeed"), ("Passaporte", "PassaporteView"),
                ("Localização", "LocalizacaoView"), ("Materiais", "PalestrasView"), ("Palestrantes", "PalestrantesView"),
                ("GameGov", "GameGovView"), ("Mapa do Evento", "MapaEventoView"), ("Avaliações", "AvaliacoesView"),
                ("Certificados", "CertificadosView"),
            };
            foreach (var (menu, tela) in telas)
            {
                c.Tocar(menu);
                Assert.Contains("== " + tela, c.Tela);
                c.Fazer("back");
                Assert.Contains("== HomeLogadoView", c.Tela);
            }
            c.Tocar("Manual do Participante");
            // The manual entry gives an alert instead of opening a view.
            Assert.Contains("Manual não disponível.", c.Tela);
            c.Tocar("(Ok)");

            // A home that could not load, nor post the push token, loads on the next visit.
            c.Tocar("Sair");
            // With the server gone, reopening the event must leave out the event image and raise
            // no error; once the server is back, a visit to Agenda and back must load the home,
            // image included.
            c.ServidorFora();
            c.Fazer($"item {c.N("Cascavel")}");
            Assert.DoesNotContain("imagem: https://fotos.example/seminario.png", c.Tela);
            Assert.False(c.Erros, string.Join("\n", c.Saida));
            c.ServidorDeVolta();
            c.Tocar("Agenda");
            c.Fazer("back");
            Assert.Contains("imagem: https://fotos.example/seminario.png", c.Tela);
        }

        [Fact]
        public void Trocar_a_senha_guarda_a_nova_e_o_login_seguinte_usa_ela()
        {
            using var c = new Celular();
            c.EntrarNoEvento("ana@exemplo.com", "ana123", "Foz do Iguaçu");
            c.Tocar("cog");
            Assert.Contains("== pop-up ConfigView", c.Tela);
            // The first try uses new passwords that differ, nova456 against nova457, and must be
            // refused with the mismatch alert.
            c.Digitar("Senha Antiga", "ana123");
            c.Digitar("Nova Senha", "nova456");
            c.Digitar("Redigite a Nova Senha", "nova457");
            c.Tocar("(Alterar Senha)");
            Assert.Contains("Nova Senha Não Confere !", c.Tela);
            c.Tocar("(Ok)");
            c.Digitar("Redigite a Nova Senha", "nova456");
            c.Tocar("(Alterar Senha)");
            Assert.Contains("Senha Alterada Com Sucesso!", c.Tela);
            c.Tocar("(Ok)");
            // The server store now holds the new password, while the app's user keeps dsSenha
            // null.
            Assert.Equal("nova456", WebApi.Servidor.Loja.UsuarioPorEmail("ana@exemplo.com").dsSenha);
            Assert.Null(GARVEDOR.MobileApp.Eventos.Services.UsuarioServices.UsuarioApp.dsSenha);

            // Closing the pop-up, leaving the event and then leaving the account reach the login
            // screen, where only the new password is tried.
            c.Tocar("times-circle");
            c.Tocar("Sair");
            c.Tocar("Sair");
            c.Entrar("ana@exemplo.com", "nova456");
            Assert.Contains("== EventosView", c.Tela);
        }

        [Fact]
        public void Sair_do_evento_volta_a_lista_e_sair_da_conta_volta_ao_login_sem_nada_salvo()
        {
            using var c = new Celular();
            c.EntrarNoEvento("ana@exemplo.com", "ana123", "Foz do Iguaçu");
            // Leaving the event returns to the list and resets idEventoSelecionado to 0, and
            // leaving a second time goes to login.
            c.Tocar("Sair");
            Assert.Contains("== EventosView", c.Tela);
            Assert.Equal(0, GARVEDOR.MobileApp.Eventos.Services.UsuarioServices.UsuarioApp.idEventoSelecionado);
            c.Tocar("Sair");
            Assert.Contains("== LoginView", c.Tela);
            // After a restart with Ligar the app must still open on login, and the user saved
            // under the Usuario key of properties.json in c.Pasta must hold flLogado false and a
            // null access_token.
            c.Ligar();
            Assert.Contains("== LoginView", c.Tela);
            var salvo = (string)JObject.Parse(File.ReadAllText(Path.Combine(c.Pasta, "properties.json")))["Usuario"];
            Assert.Contains("\"flLogado\":false", salvo);
            Assert.Contains("\"access_token\":null", salvo);
        }
    }
}
