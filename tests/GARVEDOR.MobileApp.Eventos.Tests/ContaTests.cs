/*
 * Exercises start-up, login, sign-up, password recovery and token renewal through the app running
 * in the phone harness. Two helpers reach into properties.json in the phone's data folder. Salvo
 * reads the user the app persisted, and Salvar overwrites it so a test can age the token before
 * calling Ligar. Ligar restarts the app over the same folder as a new process would. Assertions
 * check the screen text and also server state in WebApi.Servidor.Loja, such as issued tokens,
 * refresh tokens and registered users.
 */
using System;
using System.IO;
using System.Linq;
using GARVEDOR.MobileApp.Eventos.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GARVEDOR.MobileApp.Eventos.Tests
{
    /// <summary>Start, account and events (issue 8), through App in the host against the server.</summary>
    public class ContaTests
    {
        /// <summary>The user the app saved in Application.Properties.</summary>
        static Usuario Salvo(Celular c)
        {
            // The file stores Usuario as a JSON string inside a JSON object, so parsing takes two
            // steps: read the object, then deserialize that string value.
            var props = JObject.Parse(File.ReadAllText(Path.Combine(c.Pasta, "properties.json")));
            return JsonConvert.DeserializeObject<Usuario>((string)props["Usuario"]);
        }

        static void Salvar(Celular c, Usuario u)
        {
            // Mirrors that layout by serializing the user to a string under Usuario; the whole
            // file is rewritten with only this property.
            var props = new JObject { ["Usuario"] = JsonConvert.SerializeObject(u) };
            File.WriteAllText(Path.Combine(c.Pasta, "properties.json"), props.ToString());
        }

        [Fact]
        public void Inicio_sem_login_salvo_abre_as_abas_de_login()
        {
            using var c = new Celular();
            Assert.Contains("== LoginView", c.Tela);
            // The asterisk marks the selected tab; N("Eventos") on this line would give 2.
            Assert.Contains("abas: [1] Login* [2] Eventos", c.Tela);
        }

        [Fact]
        public void Inicio_com_login_salvo_abre_os_eventos_ou_a_home_do_evento_escolhido()
        {
            using var c = new Celular();
            c.Entrar("ana@exemplo.com", "ana123");
            // Restarting over the same folder uses the saved login and skips the login tabs.
            c.Ligar();
            Assert.Contains("== EventosView", c.Tela);
            c.Fazer($"item {c.N("Foz do Iguaçu")}");
            // Once an event has been chosen, a restart opens that event's home directly.
            c.Ligar();
            Assert.Contains("== HomeLogadoView", c.Tela);
            Assert.Same(AppSettings.Navigator, Xamarin.Forms.Application.Current.MainPage);
        }

        [Fact]
        public void Sem_internet_mostra_o_erro_e_tenta_de_novo()
        {
            // The app starts offline, and a retry while still offline only shows the connection
            // warning; the rede on command restores the network so the next retry reaches login.
            using var c = new Celular(online: false);
            Assert.Contains("== ErroInternetView", c.Tela);
            c.Tocar("(Tentar Novamente)");
            Assert.Contains("verifique sua conexão de internet", c.Tela);
            c.Tocar("(Ok)");
            c.Fazer("rede on");
            c.Tocar("(Tentar Novamente)");
            Assert.Contains("== LoginView", c.Tela);
        }

        [Fact]
        public void Token_vencido_e_renovado_com_o_refresh_token_e_renovacao_recusada_desloga()
        {
            using var c = new Celular();
            c.Entrar("ana@exemplo.com", "ana123");
            var usuario = Salvo(c);
            // The saved user keeps no password, so renewal at start-up has to use the refresh
            // token.
            Assert.Null(usuario.dsSenha);
            // Backdating expires_in by a minute makes the saved token count as expired at the next
            // start.
            usuario.expires_in = DateTime.Now.AddMinutes(-1);
            Salvar(c, usuario);
            c.Ligar();
            Assert.Contains("== EventosView", c.Tela);
            Assert.NotEqual(usuario.access_token, Salvo(c).access_token);
            Assert.True(Salvo(c).expires_in > DateTime.Now);

            // With the server's refresh tokens cleared, renewal is refused, which must show the
            // re-login alert and clear flLogado in the saved user.
            WebApi.Servidor.Loja.refreshTokens.Clear();
            usuario = Salvo(c);
            usuario.expires_in = DateTime.Now.AddMinutes(-1);
            Salvar(c, usuario);
            c.Ligar();
            Assert.Contains("Você Precisa Fazer o Login Novamente!", c.Tela);
            c.Tocar("(Ok)");
            Assert.Contains("== LoginView", c.Tela);
            Assert.False(Salvo(c).flLogado);
        }

        [Fact]
        public void Login_mostra_as_mensagens_de_campo_vazio_e_de_senha_errada()
        {
            using var c = new Celular();
            c.Tocar("(ACESSAR)");
            Assert.Contains("Prencha o campo Usuário!", c.Tela);
            c.Tocar("(Ok)");
            c.Digitar("Email da Inscrição", "ana@exemplo.com");
            c.Tocar("(ACESSAR)");
            Assert.Contains("Prencha o campo Senha!", c.Tela);
            c.Tocar("(Ok)");
            c.Digitar("Senha Cadastrada", "errada");
            c.Tocar("(ACESSAR)");
            // The alert title carries the OAuth error code and the body the server's message.
            Assert.Contains("== alerta: invalid_grant", c.Tela);
            Assert.Contains("O usuário ou a senha estão incorretos.", c.Tela);
            c.Tocar("(Ok)");
            // Same filled form, but the server is now unreachable, so the login attempt reports a
            // connection failure instead.
            c.ServidorFora();
            c.Tocar("(ACESSAR)");
            Assert.Contains("Não foi possível se conectar", c.Tela);
        }

        [Fact]
        public void Login_certo_salva_o_usuario_e_abre_os_eventos()
        {
            using var c = new Celular();
            // The e-mail is typed with upper-case letters; the saved value below shows it was
            // lowered.
            c.Entrar("ANA@exemplo.com", "ana123");
            Assert.Contains("== EventosView", c.Tela);
            Assert.Contains("Foz do Iguaçu - PR", c.Tela);
            var salvo = Salvo(c);
            Assert.Equal("ana@exemplo.com", salvo.dsEmail);
            Assert.True(salvo.flLogado && salvo.flLembrarMe && !salvo.flConsultor);
            // The saved access token must be one the server actually issued.
            Assert.True(WebApi.Servidor.Loja.tokens.ContainsKey(salvo.access_token));
        }

        [Fact]
        public void Cadastro_confere_as_senhas_cadastra_e_entra()
        {
            using var c = new Celular();
            c.Tocar("Cadastre-se");
            // An alert appears on opening sign-up and is dismissed before typing.
            c.Tocar("(Ok)");
            c.Digitar("seu-email@da.inscricao.com", "nova@exemplo.com");
            c.Digitar("Seu Nome", "Nova Pessoa");
            // Both password fields share this label, so N finds the first one and the confirmation
            // is taken as the next mark number.
            c.Fazer($"type {c.N("campo '******'")} abc123");
            c.Fazer($"type {c.N("campo '******'") + 1} abc124");
            c.Tocar("(CADASTRAR)");
            Assert.Contains("Senhas Não Conferem !", c.Tela);
            c.Tocar("(Ok)");
            // Only the confirmation is retyped; the first password field still holds abc123.
            c.Fazer($"type {c.N("campo '******'") + 1} abc123");
            c.Tocar("(CADASTRAR)");
            Assert.Contains("Cadastrado com Sucesso", c.Tela);
            c.Tocar("(Ok)");
            Assert.Contains("== EventosView", c.Tela);
            // A newly registered user has no events linked, so the list shows this notice.
            Assert.Contains("O E-mail Cadastrado Não Está Vinculado Com Nenhum Evento.", c.Tela);
            Assert.Equal("Nova Pessoa", WebApi.Servidor.Loja.UsuarioPorEmail("nova@exemplo.com").nmUsuario);
            Assert.True(Salvo(c).flLogado);
        }

        [Fact]
        public void Esqueceu_a_senha_mostra_a_resposta_do_servidor()
        {
            using var c = new Celular();
            c.Tocar("Esqueci a senha");
            Assert.Contains("== pop-up EsqueceuSenhaView", c.Tela);
            c.Digitar("email@exemplo.com", "ninguem@exemplo.com");
            c.Tocar("(ENVIAR)");
            Assert.Contains("Email não cadastrado.", c.Tela);
            c.Tocar("(Ok)");
            Assert.Contains("== LoginView", c.Tela);
        }
    
        [Fact]
        public void Celular_do_cadastro_segue_a_mascara_e_corta_o_excesso()
        {
            using var c = new Celular();
            c.Tocar("Cadastre-se");
            c.Tocar("(Ok)");
            // Thirteen digits go into an eleven-digit mask: 4599999000012 fills (45)99999-0000 and
            // the trailing 12 is dropped.
            c.Digitar("(00)00000-0000", "4599999000012");
            Assert.Contains("campo '(00)00000-0000': (45)99999-0000\n", c.Tela.Replace("\r", ""));
        }

        [Fact]
        public void Chamada_segura_com_token_vencido_renova_antes_de_enviar()
        {
            using var c = new Celular();
            c.EntrarNoEvento("ana@exemplo.com", "ana123", "Foz do Iguaçu");
            var usuario = GARVEDOR.MobileApp.Eventos.Services.UsuarioServices.UsuarioApp;
            var antigo = usuario.access_token;
            // The old token is removed from the server and its expiry backdated in memory, so
            // Agenda only loads if the app renews before sending.
            WebApi.Servidor.Loja.tokens.Remove(antigo);
            usuario.expires_in = DateTime.Now.AddSeconds(-1);
            c.Tocar("Agenda");
            Assert.Contains("Oficina De Planejamento", c.Tela);
            Assert.NotEqual(antigo, GARVEDOR.MobileApp.Eventos.Services.UsuarioServices.UsuarioApp.access_token);
            // The renewed token must also have been persisted to the properties file.
            Assert.Equal(GARVEDOR.MobileApp.Eventos.Services.UsuarioServices.UsuarioApp.access_token, Salvo(c).access_token);
        }
    }
}
