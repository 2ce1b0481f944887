// Stand-in for the app's Web API server: its store. Everything lives in memory, loaded at start
// from seed.json beside the program; days in the seed ("dia") count from the day the server
// starts, so the app's date windows can be reached. What the app posts changes this store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace WebApi
{
    public class Usuario
    {
        public int idParticipante { get; set; }
        public string dsEmail { get; set; }
        public string dsSenha { get; set; }
        public string nmUsuario { get; set; }
        public string dsCelular { get; set; }
        public bool flConsultor { get; set; }
        public string cdPassaporte { get; set; }
        public string cdQrCode { get; set; }
        public string urlFoto { get; set; }
        public string nmRazaoSocial { get; set; }
        public DateTime? dtNascimento { get; set; }
        public List<int> eventos { get; set; } = new List<int>();
        public List<int> oficinas { get; set; } = new List<int>();
        public List<int> produtos { get; set; } = new List<int>();
    }

    public class Evento
    {
        public int idEvento { get; set; }
        public string nmEvento { get; set; }
        public string dsEvento { get; set; }
        public string urlLogo { get; set; }
        public string lnkSite { get; set; }
        public string dsLocal { get; set; }
        public int diaInicio { get; set; }
        public int diaFim { get; set; }
        public bool flImperdivel { get; set; }
        public string arquivoManual { get; set; }
        public string arquivoMapa { get; set; }
    }

    /// <summary>A plenary talk ("PP") or a workshop ("PO") of an event.</summary>
    public class Sessao
    {
        public int id { get; set; }
        public string tp { get; set; }
        public int idEvento { get; set; }
        public string nome { get; set; }
        public int idProfessor { get; set; }
        public string nmSalao { get; set; }
        public int? nrCargaHoraria { get; set; }
        public int dia { get; set; }
        public string hora { get; set; }
    }

    public class Professor
    {
        public int idProfessor { get; set; }
        public int idEvento { get; set; }
        public string nmProfessor { get; set; }
        public string urlFoto { get; set; }
        public string dsReferencias { get; set; }
    }

    public class Material
    {
        public int idMaterial { get; set; }
        public string tpPalestra { get; set; }
        public int idPalestra { get; set; }
        public string nmMaterial { get; set; }
        public string arquivo { get; set; }
    }

    /// <summary>A file the server serves: text, or bytes in base64.</summary>
    public class Arquivo
    {
        public string tipo { get; set; }
        public string texto { get; set; }
        public string base64 { get; set; }
    }

    public class Notificacao
    {
        public int idNotificacao { get; set; }
        public int idEvento { get; set; }
        public string nmTitulo { get; set; }
        public string dsMensagem { get; set; }
        public int dia { get; set; }
        public string hora { get; set; }
    }

    /// <summary>An attendance ticket: for the event, a talk or a workshop (idReferencia).</summary>
    public class Voucher
    {
        public int id { get; set; }
        public int idEvento { get; set; }
        public string tpVoucher { get; set; }
        public int? idReferencia { get; set; }
        public string dsTituloVoucher { get; set; }
        public int dia { get; set; }
        public string hora { get; set; }
    }

    /// <summary>The QR code printed on a participant's voucher.</summary>
    public class VoucherQr
    {
        public string cdQrCode { get; set; }
        public int idVoucher { get; set; }
        public int idParticipante { get; set; }
    }

    public class Presenca
    {
        public int idVoucher { get; set; }
        public int idParticipante { get; set; }
        public string dsConsultor { get; set; }
        public DateTime dtPresenca { get; set; }
    }

    public class Modulo
    {
        public int IdModulo { get; set; }
        public string nmModulo { get; set; }
        public string flAtivo { get; set; }
    }

    public class Agendamento
    {
        public string dsConsultor { get; set; }
        public int IdModulo { get; set; }
        public int idParticipante { get; set; }
        public DateTime dtRetorno { get; set; }
        public string dsAnotacao { get; set; }
    }

    public class Pergunta
    {
        public int id { get; set; }
        public string dsPergunta { get; set; }
    }

    public class Resposta
    {
        public int idResposta { get; set; }
        public string cdResposta { get; set; }
        public string dsResposta { get; set; }
    }

    /// <summary>A user's evaluation of an event (idOficina null) or of a workshop.</summary>
    public class Avaliacao
    {
        public string dsEmail { get; set; }
        public int idEvento { get; set; }
        public int? idOficina { get; set; }
        public Dictionary<int, int?> perguntas { get; set; } = new Dictionary<int, int?>();
        public Dictionary<int, int?> professores { get; set; } = new Dictionary<int, int?>();
        public Dictionary<string, string> comentario { get; set; } = new Dictionary<string, string>();
        public List<int> interesses { get; set; } = new List<int>();
    }

    /// <summary>An issued certificate: of the event (idOficina null) or of a workshop.</summary>
    public class Certificado
    {
        public int id { get; set; }
        public string dsEmail { get; set; }
        public int idEvento { get; set; }
        public int? idOficina { get; set; }
    }

    public class Anotacao
    {
        public int idAnotacaoMaterial { get; set; }
        public string dsEmail { get; set; }
        public int idMaterial { get; set; }
        public string dsAnotacao { get; set; }
    }

    public class Post
    {
        public int idFeed { get; set; }
        public int idEvento { get; set; }
        public string dsEmail { get; set; }
        public string dsPublicacao { get; set; }
        public string nmFoto { get; set; }
        public string fotoBase64 { get; set; }
        public DateTime dtPublicacao { get; set; }
        public int dia { get; set; }
    }

    public class Curtida
    {
        public int idFeedCurtida { get; set; }
        public int idFeed { get; set; }
        public string dsEmail { get; set; }
    }

    public class Comentario
    {
        public int idFeedComentario { get; set; }
        public int idFeed { get; set; }
        public string dsEmail { get; set; }
        public string dsComentario { get; set; }
        public DateTime dtComentario { get; set; }
        public DateTime? dtUltimaAlteracao { get; set; }
    }

    /// <summary>dsEmail asked dsEmailAmigo; accepted once dtAceite is set.</summary>
    public class Amizade
    {
        public string dsEmail { get; set; }
        public string dsEmailAmigo { get; set; }
        public DateTime dtSolicitacao { get; set; }
        public DateTime? dtAceite { get; set; }
    }

    public class Chat
    {
        public int id { get; set; }
        public string dsEmailA { get; set; }
        public string dsEmailB { get; set; }
        public List<string> ocultoPara { get; set; } = new List<string>();
    }

    public class Mensagem
    {
        public int id { get; set; }
        public int idChat { get; set; }
        public string dsEmailEnvio { get; set; }
        public string dsMensagem { get; set; }
        public DateTime dtEnvio { get; set; }
        public bool lida { get; set; }
        public bool removida { get; set; }
    }

    public class TokenPush
    {
        public int idEvento { get; set; }
        public string dsEmail { get; set; }
        public string cdImei { get; set; }
        public string cdPlayerToken { get; set; }
    }

    public class Loja
    {
        public int segundosToken { get; set; } = 86400;
        public List<Usuario> usuarios { get; set; } = new List<Usuario>();
        public List<Evento> eventos { get; set; } = new List<Evento>();
        public List<Sessao> sessoes { get; set; } = new List<Sessao>();
        public List<Professor> professores { get; set; } = new List<Professor>();
        public List<Material> materiais { get; set; } = new List<Material>();
        public Dictionary<string, Arquivo> arquivos { get; set; } = new Dictionary<string, Arquivo>();
        public List<Notificacao> notificacoes { get; set; } = new List<Notificacao>();
        public List<Voucher> vouchers { get; set; } = new List<Voucher>();
        public List<VoucherQr> voucherQrs { get; set; } = new List<VoucherQr>();
        public List<Presenca> presencas { get; set; } = new List<Presenca>();
        public List<Modulo> modulos { get; set; } = new List<Modulo>();
        public List<Agendamento> agendamentos { get; set; } = new List<Agendamento>();
        public List<Pergunta> perguntasEvento { get; set; } = new List<Pergunta>();
        public List<Pergunta> perguntasOficina { get; set; } = new List<Pergunta>();
        public List<Resposta> respostas { get; set; } = new List<Resposta>();
        public List<Avaliacao> avaliacoes { get; set; } = new List<Avaliacao>();
        public List<Certificado> certificados { get; set; } = new List<Certificado>();
        public List<Anotacao> anotacoes { get; set; } = new List<Anotacao>();
        public List<Post> posts { get; set; } = new List<Post>();
        public List<Curtida> curtidas { get; set; } = new List<Curtida>();
        public List<Comentario> comentarios { get; set; } = new List<Comentario>();
        public List<Amizade> amizades { get; set; } = new List<Amizade>();
        public List<Chat> chats { get; set; } = new List<Chat>();
        public List<Mensagem> mensagens { get; set; } = new List<Mensagem>();
        public List<TokenPush> tokensPush { get; set; } = new List<TokenPush>();

        /// <summary>Refresh tokens handed out at login: token and user e-mail.</summary>
        public Dictionary<string, string> refreshTokens = new Dictionary<string, string>();

        /// <summary>Bearer tokens: token, user e-mail and expiry.</summary>
        public Dictionary<string, (string dsEmail, DateTime expira)> tokens = new Dictionary<string, (string, DateTime)>();

        /// <summary>The day the server started: seed days count from it.</summary>
        public DateTime Hoje { get; private set; }

        public static Loja Carregar(string arquivo)
        {
            var loja = JsonSerializer.Deserialize<Loja>(File.ReadAllText(arquivo), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            loja.Hoje = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified);
            foreach (var p in loja.posts)
                p.dtPublicacao = loja.Hoje.AddDays(p.dia).AddHours(9).AddMinutes(p.idFeed);
            foreach (var m in loja.mensagens)
                m.dtEnvio = loja.Hoje.AddDays(-1).AddMinutes(m.id);
            return loja;
        }

        public DateTime Dia(int dia) => Hoje.AddDays(dia);

        public DateTime Momento(int dia, string hora) => Hoje.AddDays(dia) + TimeSpan.Parse(hora);

        public int ProximoId<T>(IEnumerable<T> itens, Func<T, int> id) => itens.Select(id).DefaultIfEmpty(0).Max() + 1;

        public Usuario UsuarioPorEmail(string email) =>
            usuarios.FirstOrDefault(u => Igual(u.dsEmail, email?.Trim()));

        public bool SaoAmigos(string a, string b) => amizades.Any(x => x.dtAceite != null && Par(x, a, b));

        public static bool Par(Amizade x, string a, string b) =>
            (Igual(x.dsEmail, a) && Igual(x.dsEmailAmigo, b)) || (Igual(x.dsEmail, b) && Igual(x.dsEmailAmigo, a));

        public static bool Igual(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        public static bool Contem(string texto, string busca) =>
            string.IsNullOrEmpty(busca) || (texto ?? "").IndexOf(busca, StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
