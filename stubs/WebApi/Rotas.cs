// Stand-in for the app's Web API server: every REST route the app calls, with the method, route,
// query, body and reply shape its services and view models use, answered from the store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Net.Http.Headers;

namespace WebApi
{
    public static class Rotas
    {
        static Loja loja;

        static readonly JsonSerializerOptions leitura = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

        public static void Mapear(WebApplication app, Loja dados)
        {
            loja = dados;
            // The app calls both prefixes, in any case: /GARVEDOR/Eventos/... and /np/eventos/...
            var api = app.MapGroup("/{prefixo:regex(^(?i)(garvedor|np)$)}/eventos");
            MapearConta(api);
            MapearEventos(api);
            MapearConteudo(api);
            MapearAvaliacoes(api);
            MapearFeed(api);
            MapearChat(api);
            MapearConsultor(api);
            MapearArquivos(app);
        }

        // ---------- helpers ----------

        static IResult Json(object valor) => Results.Json(valor);

        static Usuario Eu(HttpContext ctx)
        {
            var cabecalho = ctx.Request.Headers.Authorization.ToString();
            var partes = cabecalho.Split(' ', 2);
            if (partes.Length != 2 || !partes[0].Equals("bearer", StringComparison.OrdinalIgnoreCase))
                return null;
            if (!loja.tokens.TryGetValue(partes[1], out var t) || t.expira < DateTime.Now)
                return null;
            return loja.UsuarioPorEmail(t.dsEmail);
        }

        /// <summary>A route for a signed-in user: 401 without a valid bearer token.</summary>
        static Delegate Seguro(Func<HttpContext, Usuario, IResult> acao) => (Func<HttpContext, IResult>)(ctx =>
        {
            lock (loja)
            {
                var eu = Eu(ctx);
                return eu == null ? Results.Unauthorized() : acao(ctx, eu);
            }
        });

        static Delegate SeguroCorpo<T>(Func<HttpContext, Usuario, T, IResult> acao) => (Func<HttpContext, Task<IResult>>)(async ctx =>
        {
            var corpo = await Corpo<T>(ctx);
            lock (loja)
            {
                var eu = Eu(ctx);
                return eu == null ? Results.Unauthorized() : acao(ctx, eu, corpo);
            }
        });

        static async Task<T> Corpo<T>(HttpContext ctx)
        {
            using var leitor = new StreamReader(ctx.Request.Body, Encoding.UTF8);
            var texto = await leitor.ReadToEndAsync();
            return string.IsNullOrWhiteSpace(texto) ? default : JsonSerializer.Deserialize<T>(texto, leitura);
        }

        static int Int(HttpContext ctx, string nome) => int.Parse((string)ctx.Request.RouteValues[nome] ?? ctx.Request.Query[nome].ToString());

        static string Texto(HttpContext ctx, string nome) => ctx.Request.RouteValues.TryGetValue(nome, out var v) && v != null ? (string)v : ctx.Request.Query[nome].ToString();

        static string Url(HttpContext ctx, string caminho) => $"{ctx.Request.Scheme}://{ctx.Request.Host}{caminho}";

        static string Arquivo(string nome) => "/arquivos/" + Uri.EscapeDataString(nome);

        static bool Inscrito(Usuario u, int idEvento) => u.eventos.Contains(idEvento);

        static object EventoDto(Evento e) => new
        {
            e.idEvento, e.nmEvento, e.dsEvento, e.urlLogo, e.lnkSite, e.dsLocal,
            dtInicio = loja.Dia(e.diaInicio), dtFim = loja.Dia(e.diaFim),
        };

        static IEnumerable<T> Pagina<T>(IEnumerable<T> itens, HttpContext ctx) =>
            itens.Skip(Int(ctx, "pagina") * Int(ctx, "tamanho")).Take(Int(ctx, "tamanho"));

        // ---------- account ----------

        class Cadastro
        {
            public string dsEmail { get; set; }
            public string dsSenha { get; set; }
            public string dsSenhaConfirma { get; set; }
            public string nmUsuario { get; set; }
            public string dsCelular { get; set; }
        }

        static void MapearConta(RouteGroupBuilder api)
        {
            // OAuth password grant, and the refresh token grant that renews a session.
            api.MapPost("/token", async (HttpContext ctx) =>
            {
                var form = await ctx.Request.ReadFormAsync();
                lock (loja)
                {
                    var renovar = form["grant_type"] == "refresh_token";
                    var u = renovar
                        ? loja.UsuarioPorEmail(loja.refreshTokens.GetValueOrDefault(form["refresh_token"].ToString()))
                        : loja.UsuarioPorEmail(form["username"]);
                    if (u == null || !renovar && (form["grant_type"] != "password" || u.dsSenha != form["password"]))
                        return Results.Json(new { error = "invalid_grant", error_description = "O usuário ou a senha estão incorretos." }, statusCode: 400);
                    var token = Guid.NewGuid().ToString("N");
                    loja.tokens[token] = (u.dsEmail, DateTime.Now.AddSeconds(loja.segundosToken));
                    // A renewal keeps the refresh token it was given; a login gets a new one.
                    var refresh = renovar ? null : Guid.NewGuid().ToString("N");
                    if (refresh != null)
                        loja.refreshTokens[refresh] = u.dsEmail;
                    return Json(new { access_token = token, token_type = "bearer", expires_in = loja.segundosToken, refresh_token = refresh });
                }
            });

            api.MapGet("/api/Usuario/GetClaimsToken", Seguro((ctx, eu) =>
                Json(new { eu.flConsultor, flAdministrador = false, flSupervisor = false })));

            api.MapPost("/api/Usuario/CadastraUsuario", async (HttpContext ctx) =>
            {
                var c = await Corpo<Cadastro>(ctx);
                lock (loja)
                {
                    if (string.IsNullOrWhiteSpace(c?.dsEmail) || string.IsNullOrEmpty(c.dsSenha))
                        return Json("Informe o email e a senha.");
                    if (loja.UsuarioPorEmail(c.dsEmail) != null)
                        return Json("Este email já está cadastrado.");
                    var id = loja.ProximoId(loja.usuarios, u => u.idParticipante);
                    loja.usuarios.Add(new Usuario
                    {
                        idParticipante = id,
                        dsEmail = c.dsEmail.Trim().ToLower(),
                        dsSenha = c.dsSenha,
                        nmUsuario = c.nmUsuario,
                        dsCelular = c.dsCelular,
                        cdPassaporte = "PASS-" + id,
                        cdQrCode = "QR-" + id,
                    });
                    return Json("Cadastrado com Sucesso");
                }
            });

            api.MapPost("/api/Usuario/recuperasenha", async (HttpContext ctx) =>
            {
                var c = await Corpo<Cadastro>(ctx);
                lock (loja)
                {
                    var u = loja.UsuarioPorEmail(c?.dsEmail);
                    return Json(u == null
                        ? "Email não cadastrado."
                        : $"Enviamos para {u.dsEmail} as instruções para criar uma nova senha.");
                }
            });

            api.MapPost("/api/Usuario/AlteraSenhaUsuario", SeguroCorpo<Cadastro>((ctx, eu, c) =>
            {
                if (c == null || c.dsSenha != eu.dsSenha)
                    return Json("Senha Antiga Não Confere !");
                if (string.IsNullOrEmpty(c.dsSenhaConfirma))
                    return Json("Informe a nova senha.");
                eu.dsSenha = c.dsSenhaConfirma;
                return Json("Senha Alterada Com Sucesso!");
            }));

            api.MapGet("/api/Usuario/GetDadosUsuarioEventos", Seguro((ctx, eu) =>
            {
                var evento = loja.eventos.FirstOrDefault(e => e.idEvento == Int(ctx, "p_idevento"));
                var u = loja.UsuarioPorEmail(Texto(ctx, "p_dslogin"));
                if (u == null || evento == null || !Inscrito(u, evento.idEvento))
                    return Json(null);
                return Json(new { u.nmUsuario, evento.nmEvento, cdPassaport = u.cdPassaporte });
            }));

            api.MapGet("/api/Usuario/GetDsEmail", Seguro((ctx, eu) =>
                Json(loja.usuarios.FirstOrDefault(u => u.cdPassaporte == Texto(ctx, "p_cdPassaporte"))?.dsEmail)));
        }

        // ---------- events and event home ----------

        static void MapearEventos(RouteGroupBuilder api)
        {
            api.MapGet("/api/eventos/Get", () =>
            {
                lock (loja)
                    return Json(loja.eventos.Select(EventoDto).ToList());
            });

            api.MapGet("/api/Eventos/GetEventosParticipante", Seguro((ctx, eu) =>
                Json(loja.eventos.Where(e => Inscrito(eu, e.idEvento)).Select(EventoDto).ToList())));

            api.MapGet("/api/Eventos/GetEventosParticipanteImperdiveis", Seguro((ctx, eu) =>
                Json(loja.eventos.Where(e => e.flImperdivel && !Inscrito(eu, e.idEvento)).Select(EventoDto).ToList())));

            api.MapGet("/api/Eventos/GetHomeMaster/{idEvento:int}", Seguro((ctx, eu) =>
            {
                var evento = loja.eventos.FirstOrDefault(e => e.idEvento == Int(ctx, "idEvento"));
                if (evento == null)
                    return Json(null);
                var proxima = Agenda(eu, evento.idEvento).Where(a => a.quando >= DateTime.Now).OrderBy(a => a.quando).FirstOrDefault();
                return Json(new
                {
                    urlFotoParticipante = eu.urlFoto,
                    dsProximaAtividade = proxima.titulo == null ? "Nenhuma atividade programada" : $"{proxima.quando:dd/MM HH:mm} - {proxima.titulo}",
                    urlLogoEvento = evento.urlLogo,
                });
            }));

            api.MapPost("/api/Notificacoes", SeguroCorpo<TokenPush>((ctx, eu, t) =>
            {
                if (t == null || !Loja.Igual(t.dsEmail, eu.dsEmail))
                    return Json(false);
                loja.tokensPush.RemoveAll(x => x.cdImei == t.cdImei && x.idEvento == t.idEvento);
                loja.tokensPush.Add(t);
                return Json(true);
            }));

            api.MapGet("/api/Notificacoes/{idEvento:int}", Seguro((ctx, eu) => Json(loja.notificacoes
                .Where(n => n.idEvento == Int(ctx, "idEvento") && loja.Momento(n.dia, n.hora) <= DateTime.Now)
                .OrderByDescending(n => loja.Momento(n.dia, n.hora))
                .Select(n => new { n.idNotificacao, n.idEvento, n.nmTitulo, n.dsMensagem, dtExibicao = loja.Momento(n.dia, n.hora), dtInclusao = loja.Momento(n.dia, n.hora) })
                .ToList())));

            api.MapGet("/api/MapaEvento/{idEvento:int}", Seguro((ctx, eu) =>
            {
                var evento = loja.eventos.FirstOrDefault(e => e.idEvento == Int(ctx, "idEvento"));
                return evento?.arquivoMapa == null ? Json(null) : Json(Bytes(loja.arquivos[evento.arquivoMapa]));
            }));

            api.MapGet("/api/Materiais/GetManualParticipante/{idEvento:int}", Seguro((ctx, eu) =>
            {
                var evento = loja.eventos.FirstOrDefault(e => e.idEvento == Int(ctx, "idEvento"));
                return Json(evento?.arquivoManual == null ? null : Arquivo(evento.arquivoManual));
            }));
        }

        /// <summary>The user's agenda in an event: talks, the workshops they joined and vouchers.</summary>
        static IEnumerable<(string tp, int id, string titulo, DateTime quando)> Agenda(Usuario eu, int idEvento)
        {
            if (!Inscrito(eu, idEvento))
                yield break;
            foreach (var s in loja.sessoes.Where(s => s.idEvento == idEvento && (s.tp == "PP" || eu.oficinas.Contains(s.id))))
                yield return (s.tp == "PP" ? "PALESTRA" : "OFICINA", s.id, s.nome, loja.Momento(s.dia, s.hora));
            foreach (var v in loja.vouchers.Where(v => v.idEvento == idEvento && v.tpVoucher == "EVENTO"))
                yield return ("VOUCHER", v.id, v.dsTituloVoucher, loja.Momento(v.dia, v.hora));
        }

        // ---------- agenda, talks, materials, notes, speakers ----------

        static void MapearConteudo(RouteGroupBuilder api)
        {
            api.MapGet("/api/Agendas/Get", Seguro((ctx, eu) =>
            {
                var idEvento = Int(ctx, "p_id");
                return Json(Agenda(eu, idEvento).OrderBy(a => a.quando).Select(a => new
                {
                    a.id,
                    tpAgenda = a.tp,
                    dsTitulo = a.titulo,
                    dtAgenda = a.quando.Date,
                    hrInicio = a.quando,
                    flPresenca = Presente(eu, idEvento, a.tp, a.id),
                }).ToList());
            }));

            api.MapGet("/api/Oficinas/{id:int}", Seguro((ctx, eu) => Json(SessaoDto("PO", Int(ctx, "id")))));
            api.MapGet("/api/Oficinas/GetPalestra/{id:int}", Seguro((ctx, eu) => Json(SessaoDto("PP", Int(ctx, "id")))));

            api.MapGet("/api/Materiais/GetPalestras", Seguro((ctx, eu) => Json(loja.sessoes
                .Where(s => s.idEvento == Int(ctx, "p_idEvento") && Inscrito(eu, s.idEvento) && (s.tp == "PP" || eu.oficinas.Contains(s.id)))
                .Select(s => new { idPalestra = s.id, tpPalestra = s.tp, nmPalestra = s.nome, nmProfessor = NomeProfessor(s.idProfessor) })
                .ToList())));

            api.MapGet("/api/Materiais/GetMateriaisPalestra", Seguro((ctx, eu) => Json(Materiais("PP", Int(ctx, "p_idpalestraplenaria")))));
            api.MapGet("/api/Materiais/GetMateriaisOficina", Seguro((ctx, eu) => Json(Materiais("PO", Int(ctx, "p_idOficina")))));

            api.MapGet("/api/Materiais/GetUrlMaterial/{idMaterial:int}", Seguro((ctx, eu) =>
            {
                var m = loja.materiais.FirstOrDefault(x => x.idMaterial == Int(ctx, "idMaterial"));
                return Json(m == null ? null : Url(ctx, Arquivo(m.arquivo)));
            }));

            api.MapGet("/api/Materiais/GetAnotacoes/{idMaterial:int}", Seguro((ctx, eu) => Json(loja.anotacoes
                .Where(a => a.idMaterial == Int(ctx, "idMaterial") && Loja.Igual(a.dsEmail, eu.dsEmail))
                .OrderByDescending(a => a.idAnotacaoMaterial)
                .Select(a => new { a.idAnotacaoMaterial, a.idMaterial, a.dsAnotacao, flRemovido = "Não" })
                .ToList())));

            api.MapPost("/api/Materiais/PostAnotacao", SeguroCorpo<AnotacaoPost>((ctx, eu, a) =>
            {
                if (a == null || loja.materiais.All(m => m.idMaterial != a.idMaterial))
                    return Json(null);
                var existente = loja.anotacoes.FirstOrDefault(x => x.idAnotacaoMaterial == a.idAnotacaoMaterial && a.idAnotacaoMaterial != 0);
                if (existente != null && !Loja.Igual(existente.dsEmail, eu.dsEmail))
                    return Json(null);
                if (a.flRemovido == "Sim")
                {
                    if (existente == null)
                        return Json(null);
                    loja.anotacoes.Remove(existente);
                    return Json(new { existente.idAnotacaoMaterial, existente.idMaterial, existente.dsAnotacao, flRemovido = "Sim" });
                }
                if (existente == null)
                {
                    existente = new Anotacao { idAnotacaoMaterial = loja.ProximoId(loja.anotacoes, x => x.idAnotacaoMaterial), dsEmail = eu.dsEmail, idMaterial = a.idMaterial };
                    loja.anotacoes.Add(existente);
                }
                existente.dsAnotacao = a.dsAnotacao;
                return Json(new { existente.idAnotacaoMaterial, existente.idMaterial, existente.dsAnotacao, flRemovido = "Não" });
            }));

            api.MapGet("/api/professores/{idEvento:int}", Seguro((ctx, eu) => Json(loja.professores
                .Where(p => p.idEvento == Int(ctx, "idEvento"))
                .Select(p => new { p.idProfessor, p.nmProfessor, p.urlFoto, p.dsReferencias })
                .ToList())));
        }

        class AnotacaoPost
        {
            public int idAnotacaoMaterial { get; set; }
            public int idMaterial { get; set; }
            public string dsAnotacao { get; set; }
            public string flRemovido { get; set; }
        }

        static object SessaoDto(string tp, int id)
        {
            var s = loja.sessoes.FirstOrDefault(x => x.tp == tp && x.id == id);
            return s == null ? null : new { nmOficina = s.nome, nmProfessor = NomeProfessor(s.idProfessor), s.nmSalao, s.nrCargaHoraria };
        }

        static string NomeProfessor(int id) => loja.professores.FirstOrDefault(p => p.idProfessor == id)?.nmProfessor;

        static object Materiais(string tp, int id) => loja.materiais
            .Where(m => m.tpPalestra == tp && m.idPalestra == id)
            .Select(m => new { m.idMaterial, m.nmMaterial })
            .ToList();

        /// <summary>Attendance was confirmed on a voucher for this agenda item (or the event's own).</summary>
        static bool Presente(Usuario eu, int idEvento, string tp, int id) => loja.presencas.Any(p =>
            p.idParticipante == eu.idParticipante && loja.vouchers.Any(v => v.id == p.idVoucher && v.idEvento == idEvento
                && ((tp == "VOUCHER" && v.id == id) || (v.tpVoucher == tp && v.idReferencia == id))));

        static byte[] Bytes(Arquivo a) => a.base64 != null ? Convert.FromBase64String(a.base64) : Encoding.UTF8.GetBytes(a.texto ?? "");

        // ---------- evaluations and certificates ----------

        class AvaliacaoPost
        {
            public List<PerguntaPost> lstPerguntas { get; set; }
            public List<ProfessorPost> lstProfessores { get; set; }
            public Dictionary<string, string> AvaliacaoComentario { get; set; }
            public List<InteressePost> lstEventosInteresses { get; set; }
        }

        class PerguntaPost
        {
            public int idEventoAvaliacao { get; set; }
            public int idOficinaAvaliacao { get; set; }
            public int? idResposta { get; set; }
        }

        class ProfessorPost
        {
            public int idProfessor { get; set; }
            public int? idResposta { get; set; }
        }

        class InteressePost
        {
            public int idEvento { get; set; }
            public bool flTemInteresse { get; set; }
        }

        static Avaliacao AvaliacaoDe(Usuario eu, int idEvento, int? idOficina) =>
            loja.avaliacoes.FirstOrDefault(a => Loja.Igual(a.dsEmail, eu.dsEmail) && a.idEvento == idEvento && a.idOficina == idOficina);

        static List<Usuario> InscritosOficina(int idOficina) => loja.usuarios.Where(u => u.oficinas.Contains(idOficina)).ToList();

        static void MapearAvaliacoes(RouteGroupBuilder api)
        {
            api.MapGet("/api/Avaliacoes/GetEventoAvaliado/{idEvento:int}", Seguro((ctx, eu) =>
            {
                var evento = loja.eventos.FirstOrDefault(e => e.idEvento == Int(ctx, "idEvento"));
                return Json(evento == null ? null : new { evento.nmEvento, qtdAvaliacoes = AvaliacaoDe(eu, evento.idEvento, null) == null ? 0 : 1 });
            }));

            api.MapGet("/api/Avaliacoes/GetEventoAvaliacao/{idEvento:int}", Seguro((ctx, eu) =>
            {
                var idEvento = Int(ctx, "idEvento");
                if (!Inscrito(eu, idEvento))
                    return Json(null);
                var feita = AvaliacaoDe(eu, idEvento, null) ?? new Avaliacao();
                return Json(new
                {
                    lstPerguntas = loja.perguntasEvento.Select(p => new { idEventoAvaliacao = p.id, p.dsPergunta, idResposta = feita.perguntas.GetValueOrDefault(p.id) }).ToList(),
                    lstRespostas = loja.respostas,
                    lstProfessores = loja.professores.Where(p => p.idEvento == idEvento).Select(p => new
                    {
                        idAvaliacaoProfessorResposta = feita.professores.ContainsKey(p.idProfessor) ? p.idProfessor : (int?)null,
                        idEvento = (int?)idEvento, p.idProfessor, p.nmProfessor, idResposta = feita.professores.GetValueOrDefault(p.idProfessor),
                    }).ToList(),
                    AvaliacaoComentario = feita.comentario,
                    lstEventosInteresses = loja.eventos.Where(e => e.idEvento != idEvento)
                        .Select(e => new { e.idEvento, e.nmEvento, flTemInteresse = feita.interesses.Contains(e.idEvento) }).ToList(),
                });
            }));

            api.MapPost("/api/Avaliacoes/PostEventoAvaliacao/{idEvento:int}", SeguroCorpo<AvaliacaoPost>((ctx, eu, a) =>
            {
                var idEvento = Int(ctx, "idEvento");
                if (a == null || !Inscrito(eu, idEvento))
                    return Json(false);
                loja.avaliacoes.Remove(AvaliacaoDe(eu, idEvento, null));
                loja.avaliacoes.Add(new Avaliacao
                {
                    dsEmail = eu.dsEmail,
                    idEvento = idEvento,
                    perguntas = (a.lstPerguntas ?? new List<PerguntaPost>()).ToDictionary(p => p.idEventoAvaliacao, p => p.idResposta),
                    professores = (a.lstProfessores ?? new List<ProfessorPost>()).ToDictionary(p => p.idProfessor, p => p.idResposta),
                    comentario = a.AvaliacaoComentario ?? new Dictionary<string, string>(),
                    interesses = (a.lstEventosInteresses ?? new List<InteressePost>()).Where(i => i.flTemInteresse).Select(i => i.idEvento).ToList(),
                });
                return Json(true);
            }));

            api.MapGet("/api/Avaliacoes/GetOficinas/{idEvento:int}", Seguro((ctx, eu) => Json(loja.sessoes
                .Where(s => s.tp == "PO" && s.idEvento == Int(ctx, "idEvento") && eu.oficinas.Contains(s.id))
                .Select(s => new
                {
                    idOficina = s.id, dsTitulo = s.nome, nmProfessor = NomeProfessor(s.idProfessor),
                    dtOficina = loja.Dia(s.dia), hrInicio = s.hora + ":00",
                    qtdAvaliacoes = AvaliacaoDe(eu, s.idEvento, s.id) == null ? 0 : 1,
                }).ToList())));

            api.MapGet("/api/Avaliacoes/GetOficinaAvaliacao/{idEvento:int}/{idOficina:int}", Seguro((ctx, eu) =>
            {
                int idEvento = Int(ctx, "idEvento"), idOficina = Int(ctx, "idOficina");
                if (!eu.oficinas.Contains(idOficina))
                    return Json(null);
                var feita = AvaliacaoDe(eu, idEvento, idOficina) ?? new Avaliacao();
                return Json(new
                {
                    lstRespostas = loja.respostas,
                    lstPerguntas = loja.perguntasOficina.Select(p => new { idOficinaAvaliacao = p.id, p.dsPergunta, idResposta = feita.perguntas.GetValueOrDefault(p.id) }).ToList(),
                    Professor = new { idOficina = (int?)idOficina },
                });
            }));

            api.MapGet("/api/Eventos/GetOficinaProfessores/{idEvento:int}", Seguro((ctx, eu) =>
            {
                int idEvento = Int(ctx, "idEvento"), idOficina = Int(ctx, "p_idOficina");
                var feita = AvaliacaoDe(eu, idEvento, idOficina) ?? new Avaliacao();
                return Json(loja.sessoes.Where(s => s.id == idOficina && s.tp == "PO" && s.idEvento == idEvento)
                    .Select(s => loja.professores.First(p => p.idProfessor == s.idProfessor))
                    .Select(p => new
                    {
                        idAvaliacaoProfessorResposta = feita.professores.ContainsKey(p.idProfessor) ? p.idProfessor : (int?)null,
                        idEvento = (int?)idEvento, idOficina = (int?)idOficina, p.idProfessor, p.nmProfessor,
                        idResposta = feita.professores.GetValueOrDefault(p.idProfessor),
                    }).ToList());
            }));

            api.MapPost("/api/Avaliacoes/PostOficinaAvaliacao/{idEvento:int}/{idOficina:int}", SeguroCorpo<AvaliacaoPost>((ctx, eu, a) =>
            {
                int idEvento = Int(ctx, "idEvento"), idOficina = Int(ctx, "idOficina");
                if (a == null || !eu.oficinas.Contains(idOficina))
                    return Json(false);
                loja.avaliacoes.Remove(AvaliacaoDe(eu, idEvento, idOficina));
                loja.avaliacoes.Add(new Avaliacao
                {
                    dsEmail = eu.dsEmail,
                    idEvento = idEvento,
                    idOficina = idOficina,
                    perguntas = (a.lstPerguntas ?? new List<PerguntaPost>()).ToDictionary(p => p.idOficinaAvaliacao, p => p.idResposta),
                    professores = (a.lstProfessores ?? new List<ProfessorPost>()).ToDictionary(p => p.idProfessor, p => p.idResposta),
                });
                return Json(true);
            }));

            api.MapGet("/api/Certificados/GetCertificadosEvento/{idEvento:int}", Seguro((ctx, eu) =>
            {
                var idEvento = Int(ctx, "idEvento");
                var meus = loja.certificados.Where(c => Loja.Igual(c.dsEmail, eu.dsEmail) && c.idEvento == idEvento).ToList();
                return Json(new
                {
                    idGeracaoParticipanteEvento = meus.FirstOrDefault(c => c.idOficina == null)?.id,
                    lstOficinasCertificados = meus.Where(c => c.idOficina != null).Select(c =>
                    {
                        var s = loja.sessoes.First(x => x.id == c.idOficina && x.tp == "PO");
                        return new { idGeracaoParticipante = c.id, nmOficina = s.nome, nmProfessor = NomeProfessor(s.idProfessor) };
                    }).ToList(),
                });
            }));

            api.MapGet("/api/Certificados/GetUrlCertificado/{id:int}", Seguro((ctx, eu) =>
            {
                var c = loja.certificados.FirstOrDefault(x => x.id == Int(ctx, "id") && Loja.Igual(x.dsEmail, eu.dsEmail));
                return Json(c == null ? null : Url(ctx, $"/arquivos/certificado/{c.id}"));
            }));
        }

        // ---------- feed ----------

        static object PostDto(HttpContext ctx, Post p, Usuario eu)
        {
            var autor = loja.UsuarioPorEmail(p.dsEmail);
            return new
            {
                p.idFeed, p.idEvento, dsEmailParticipante = p.dsEmail, nmParticipante = autor?.nmUsuario, urlFotoParticipante = autor?.urlFoto,
                flTemTexto = !string.IsNullOrEmpty(p.dsPublicacao), p.dsPublicacao, p.nmFoto,
                urlFoto = p.fotoBase64 == null ? null : Url(ctx, $"/arquivos/feed/{p.idFeed}"), flTemFoto = p.fotoBase64 != null,
                p.dtPublicacao,
                nrCurtidas = loja.curtidas.Count(c => c.idFeed == p.idFeed),
                IsCurtiu = loja.curtidas.Any(c => c.idFeed == p.idFeed && Loja.Igual(c.dsEmail, eu.dsEmail)),
                nrComentarios = loja.comentarios.Count(c => c.idFeed == p.idFeed),
            };
        }

        static object ComentarioDto(Comentario c, string flRemovido = "Não")
        {
            var autor = loja.UsuarioPorEmail(c.dsEmail);
            return new
            {
                c.idFeedComentario, c.idFeed, dsEmailParticipante = c.dsEmail, c.dsComentario, flRemovido, c.dtComentario,
                c.dtUltimaAlteracao, nmUsuario = autor?.nmUsuario, urlFotoParticipante = autor?.urlFoto, flEditado = c.dtUltimaAlteracao != null,
            };
        }

        class PostRequest
        {
            public int idEvento { get; set; }
            public string dsEmailParticipante { get; set; }
            public string dsPublicacao { get; set; }
            public string nmFoto { get; set; }
        }

        class ComentarioPost
        {
            public int idFeedComentario { get; set; }
            public int idFeed { get; set; }
            public string dsComentario { get; set; }
            public string flRemovido { get; set; }
        }

        static void MapearFeed(RouteGroupBuilder api)
        {
            api.MapGet("/api/Feed/{idEvento:int}/{pagina:int}/{tamanho:int}", Seguro((ctx, eu) =>
                Json(Pagina(loja.posts.Where(p => p.idEvento == Int(ctx, "idEvento")).OrderByDescending(p => p.dtPublicacao), ctx)
                    .Select(p => PostDto(ctx, p, eu)).ToList())));

            // Multipart: first part the JSON of FeedDadosRequest, then the photo's bytes if any.
            api.MapPost("/api/feed", async (HttpContext ctx) =>
            {
                var fronteira = HeaderUtilities.RemoveQuotes(MediaTypeHeaderValue.Parse(ctx.Request.ContentType).Boundary).Value;
                var leitor = new MultipartReader(fronteira, ctx.Request.Body);
                var partes = new List<byte[]>();
                for (var secao = await leitor.ReadNextSectionAsync(); secao != null; secao = await leitor.ReadNextSectionAsync())
                {
                    using var memoria = new MemoryStream();
                    await secao.Body.CopyToAsync(memoria);
                    partes.Add(memoria.ToArray());
                }
                var dados = partes.Count > 0 ? JsonSerializer.Deserialize<PostRequest>(partes[0], leitura) : null;
                lock (loja)
                {
                    var eu = Eu(ctx);
                    if (eu == null)
                        return Results.Unauthorized();
                    if (dados == null || !Inscrito(eu, dados.idEvento) || (string.IsNullOrEmpty(dados.dsPublicacao) && partes.Count < 2))
                        return Json(false);
                    loja.posts.Add(new Post
                    {
                        idFeed = loja.ProximoId(loja.posts, p => p.idFeed),
                        idEvento = dados.idEvento,
                        dsEmail = eu.dsEmail,
                        dsPublicacao = dados.dsPublicacao,
                        nmFoto = partes.Count > 1 ? dados.nmFoto : null,
                        fotoBase64 = partes.Count > 1 ? Convert.ToBase64String(partes[1]) : null,
                        dtPublicacao = DateTime.Now,
                    });
                    return Json(true);
                }
            });

            // Likes the post, or takes the like back: true when the post is now liked.
            api.MapPost("/api/FeedCurtida/Post/{idFeed:int}", Seguro((ctx, eu) =>
            {
                var idFeed = Int(ctx, "idFeed");
                var minha = loja.curtidas.FirstOrDefault(c => c.idFeed == idFeed && Loja.Igual(c.dsEmail, eu.dsEmail));
                if (minha != null)
                {
                    loja.curtidas.Remove(minha);
                    return Json(false);
                }
                if (loja.posts.All(p => p.idFeed != idFeed))
                    return Json(false);
                loja.curtidas.Add(new Curtida { idFeedCurtida = loja.ProximoId(loja.curtidas, c => c.idFeedCurtida), idFeed = idFeed, dsEmail = eu.dsEmail });
                return Json(true);
            }));

            api.MapGet("/api/FeedCurtida/Get/{idEvento:int}/{idFeed:int}", Seguro((ctx, eu) => Json(loja.curtidas
                .Where(c => c.idFeed == Int(ctx, "idFeed"))
                .Select(c => (curtida: c, autor: loja.UsuarioPorEmail(c.dsEmail)))
                .Select(x => new { x.curtida.idFeedCurtida, x.curtida.idFeed, nmUsuario = x.autor?.nmUsuario, urlFotoParticipante = x.autor?.urlFoto })
                .ToList())));

            api.MapGet("/api/FeedComentario/Get/{idEvento:int}/{idFeed:int}", Seguro((ctx, eu) => Json(loja.comentarios
                .Where(c => c.idFeed == Int(ctx, "idFeed")).OrderBy(c => c.dtComentario).Select(c => ComentarioDto(c)).ToList())));

            // A new comment, an edited one, or (flRemovido "Sim") the author's removal of one.
            api.MapPost("/api/FeedComentario/Post/{idEvento:int?}", SeguroCorpo<ComentarioPost>((ctx, eu, c) =>
            {
                if (c == null)
                    return Json(null);
                var existente = loja.comentarios.FirstOrDefault(x => x.idFeedComentario == c.idFeedComentario && c.idFeedComentario != 0);
                if (existente != null && !Loja.Igual(existente.dsEmail, eu.dsEmail))
                    return Json(null);
                if (c.flRemovido == "Sim")
                {
                    if (existente == null)
                        return Json(null);
                    loja.comentarios.Remove(existente);
                    return Json(ComentarioDto(existente, "Sim"));
                }
                if (string.IsNullOrWhiteSpace(c.dsComentario) || loja.posts.All(p => p.idFeed != c.idFeed))
                    return Json(null);
                if (existente == null)
                {
                    existente = new Comentario { idFeedComentario = loja.ProximoId(loja.comentarios, x => x.idFeedComentario), idFeed = c.idFeed, dsEmail = eu.dsEmail, dtComentario = DateTime.Now };
                    loja.comentarios.Add(existente);
                }
                else
                    existente.dtUltimaAlteracao = DateTime.Now;
                existente.dsComentario = c.dsComentario;
                return Json(ComentarioDto(existente));
            }));
        }

        // ---------- friends and chat ----------

        class AmizadePost
        {
            public string dsEmailParticipante { get; set; }
            public string dsEmailParticipanteAmigo { get; set; }
            public string flAceito { get; set; }
            public string flRemovido { get; set; }
        }

        static object AmigoDto(string email, bool aceito)
        {
            var u = loja.UsuarioPorEmail(email);
            return new { dsEmailParticipante = u.dsEmail, dsNome = u.nmUsuario, urlFotoParticipante = u.urlFoto, flAceito = aceito ? "Sim" : "Não" };
        }

        static IEnumerable<Usuario> Busca(IEnumerable<string> emails, HttpContext ctx) => emails
            .Select(loja.UsuarioPorEmail).Where(u => u != null)
            .Where(u => Loja.Contem(u.nmUsuario, Texto(ctx, "p_pesquisa")) || Loja.Contem(u.dsEmail, Texto(ctx, "p_pesquisa")))
            .OrderBy(u => u.nmUsuario);

        static void MapearChat(RouteGroupBuilder api)
        {
            api.MapGet("/api/FeedAmizade/Get/{email}/{pagina:int}/{tamanho:int}", Seguro((ctx, eu) =>
                Json(Pagina(Busca(loja.amizades.Where(a => a.dtAceite != null && (Loja.Igual(a.dsEmail, eu.dsEmail) || Loja.Igual(a.dsEmailAmigo, eu.dsEmail)))
                    .Select(a => Loja.Igual(a.dsEmail, eu.dsEmail) ? a.dsEmailAmigo : a.dsEmail), ctx), ctx).Select(u => AmigoDto(u.dsEmail, true)).ToList())));

            api.MapGet("/api/FeedAmizade/GetRecebidos/{email}/{pagina:int}/{tamanho:int}", Seguro((ctx, eu) =>
                Json(Pagina(Busca(loja.amizades.Where(a => a.dtAceite == null && Loja.Igual(a.dsEmailAmigo, eu.dsEmail)).Select(a => a.dsEmail), ctx), ctx)
                    .Select(u => AmigoDto(u.dsEmail, false)).ToList())));

            api.MapGet("/api/FeedAmizade/GetEnviados/{email}/{pagina:int}/{tamanho:int}", Seguro((ctx, eu) =>
                Json(Pagina(Busca(loja.amizades.Where(a => a.dtAceite == null && Loja.Igual(a.dsEmail, eu.dsEmail)).Select(a => a.dsEmailAmigo), ctx), ctx)
                    .Select(u => AmigoDto(u.dsEmail, false)).ToList())));

            // Removes, refuses or cancels (flRemovido "Sim"), accepts a request (received, or either
            // way when scanned), or makes a friend at once by passport QR: true when the store changed.
            api.MapPost("/api/FeedAmizade/Post", SeguroCorpo<AmizadePost>((ctx, eu, a) =>
            {
                if (a == null || (!Loja.Igual(a.dsEmailParticipante, eu.dsEmail) && !Loja.Igual(a.dsEmailParticipanteAmigo, eu.dsEmail)))
                    return Json(false);
                var outro = loja.UsuarioPorEmail(Loja.Igual(a.dsEmailParticipante, eu.dsEmail) ? a.dsEmailParticipanteAmigo : a.dsEmailParticipante);
                if (outro == null || outro == eu)
                    return Json(false);
                var existente = loja.amizades.FirstOrDefault(x => Loja.Par(x, eu.dsEmail, outro.dsEmail));
                if (a.flRemovido == "Sim")
                    return Json(existente != null && loja.amizades.Remove(existente));
                if (a.flAceito != "Sim" || (existente != null && existente.dtAceite != null))
                    return Json(false);
                if (existente != null)
                {
                    existente.dtAceite = DateTime.Now;
                    return Json(true);
                }
                loja.amizades.Add(new Amizade { dsEmail = eu.dsEmail, dsEmailAmigo = outro.dsEmail, dtSolicitacao = DateTime.Now, dtAceite = DateTime.Now });
                return Json(true);
            }));

            api.MapGet("/api/feedchat/getchats/{email}/{pagina:int}/{tamanho:int}", Seguro((ctx, eu) =>
                Json(Pagina(loja.chats.Where(c => Participa(c, eu) && !c.ocultoPara.Contains(eu.dsEmail))
                    .Select(c => (chat: c, ultima: loja.mensagens.Where(m => m.idChat == c.id).OrderBy(m => m.dtEnvio).LastOrDefault()))
                    .Where(x => x.ultima != null).OrderByDescending(x => x.ultima.dtEnvio), ctx)
                    .Select(x =>
                    {
                        var amigo = loja.UsuarioPorEmail(Outro(x.chat, eu));
                        return new
                        {
                            idFeedAmizadeChat = x.chat.id, dsEmailParticipanteAmigo = amigo.dsEmail, urlFotoParticipante = amigo.urlFoto,
                            nmParticipante = amigo.nmUsuario, dsUltimaMensagem = Texto(x.ultima), dtEnvio = (DateTime?)x.ultima.dtEnvio,
                            nrNaoVisualizadas = loja.mensagens.Count(m => m.idChat == x.chat.id && !m.lida && !Loja.Igual(m.dsEmailEnvio, eu.dsEmail)),
                        };
                    }).ToList())));

            api.MapGet("/api/feedchat/getconversa/{idChat:int}/{email}", Seguro((ctx, eu) =>
            {
                var amigo = loja.UsuarioPorEmail(Texto(ctx, "p_dsEmailParticipanteAmigo"));
                if (amigo == null || amigo == eu)
                    return Json(null);
                var chat = ChatEntre(eu, amigo);
                var mensagens = loja.mensagens.Where(m => m.idChat == chat.id).OrderByDescending(m => m.dtEnvio).ToList();
                foreach (var m in mensagens.Where(m => !Loja.Igual(m.dsEmailEnvio, eu.dsEmail)))
                    m.lida = true;
                return Json(new
                {
                    idFeedAmizadeChat = chat.id, dsEmailParticipanteAmigo = amigo.dsEmail, urlFotoParticipante = amigo.urlFoto, dsNome = amigo.nmUsuario,
                    lstMensagens = mensagens.Take(15).Reverse().Select(MensagemDto).ToList(),
                });
            }));

            api.MapGet("/api/feedChat/GetConversaCarregarMais/{idChat:int}/{pagina:int}/{tamanho:int}", Seguro((ctx, eu) =>
            {
                var chat = loja.chats.FirstOrDefault(c => c.id == Int(ctx, "idChat") && Participa(c, eu));
                if (chat == null)
                    return Json(null);
                return Json(Pagina(loja.mensagens.Where(m => m.idChat == chat.id).OrderByDescending(m => m.dtEnvio), ctx).Reverse().Select(MensagemDto).ToList());
            }));

            api.MapPost("/api/feedChat/PostMensagem/{idChat:int}/{envio}/{amigo}/{*texto}", Seguro((ctx, eu) =>
            {
                var amigo = loja.UsuarioPorEmail(Uri.UnescapeDataString(Texto(ctx, "amigo")));
                var texto = Uri.UnescapeDataString(Texto(ctx, "texto"));
                if (!Loja.Igual(Uri.UnescapeDataString(Texto(ctx, "envio")), eu.dsEmail) || amigo == null || amigo == eu || string.IsNullOrWhiteSpace(texto))
                    return Json(false);
                var chat = ChatEntre(eu, amigo);
                chat.ocultoPara.Clear();
                loja.mensagens.Add(new Mensagem { id = loja.ProximoId(loja.mensagens, m => m.id), idChat = chat.id, dsEmailEnvio = eu.dsEmail, dsMensagem = texto, dtEnvio = DateTime.Now });
                return Json(true);
            }));

            api.MapPost("/api/feedChat/PostExcluirMensagem/{id:int}", Seguro((ctx, eu) =>
            {
                var m = loja.mensagens.FirstOrDefault(x => x.id == Int(ctx, "id") && Loja.Igual(x.dsEmailEnvio, eu.dsEmail) && !x.removida);
                if (m == null)
                    return Json(false);
                m.removida = true;
                return Json(true);
            }));

            api.MapPost("/api/feedChat/PostExcluirChat/{id:int}", Seguro((ctx, eu) =>
            {
                var chat = loja.chats.FirstOrDefault(c => c.id == Int(ctx, "id") && Participa(c, eu));
                if (chat == null || chat.ocultoPara.Contains(eu.dsEmail))
                    return Json(false);
                chat.ocultoPara.Add(eu.dsEmail);
                return Json(true);
            }));
        }

        static bool Participa(Chat c, Usuario u) => Loja.Igual(c.dsEmailA, u.dsEmail) || Loja.Igual(c.dsEmailB, u.dsEmail);

        static string Outro(Chat c, Usuario u) => Loja.Igual(c.dsEmailA, u.dsEmail) ? c.dsEmailB : c.dsEmailA;

        static string Texto(Mensagem m) => m.removida ? "Mensagem apagada..." : m.dsMensagem;

        static object MensagemDto(Mensagem m) => new { idFeedAmizadeChatAmizade = m.id, m.dsEmailEnvio, dsMensagem = Texto(m), m.dtEnvio };

        static Chat ChatEntre(Usuario eu, Usuario amigo)
        {
            var chat = loja.chats.FirstOrDefault(c => Participa(c, eu) && Participa(c, amigo));
            if (chat == null)
            {
                chat = new Chat { id = loja.ProximoId(loja.chats, c => c.id), dsEmailA = eu.dsEmail, dsEmailB = amigo.dsEmail };
                loja.chats.Add(chat);
            }
            return chat;
        }

        // ---------- consultant ----------

        class ContatoPost
        {
            public int IdModulo { get; set; }
            public int idParticipante { get; set; }
            public DateTime dtRetorno { get; set; }
            public string dsAnotacao { get; set; }
        }

        static Delegate Consultor(Func<HttpContext, Usuario, IResult> acao) =>
            Seguro((ctx, eu) => eu.flConsultor ? acao(ctx, eu) : Results.StatusCode(403));

        static void MapearConsultor(RouteGroupBuilder api)
        {
            api.MapPost("/api/Consultor/PostQrParticipante", SeguroCorpo<string>((ctx, eu, qr) =>
            {
                var p = loja.usuarios.FirstOrDefault(u => u.cdQrCode != null && u.cdQrCode == qr);
                if (!eu.flConsultor || p == null)
                    return Json(null);
                return Json(new
                {
                    p.idParticipante, nmParticipante = p.nmUsuario, urlFotoParticipante = p.urlFoto, p.dsEmail, p.nmRazaoSocial, p.dtNascimento,
                    lstEventos = loja.eventos.Where(e => Inscrito(p, e.idEvento)).Select(e => e.nmEvento).ToList(),
                    lstProdutos = loja.modulos.Where(m => p.produtos.Contains(m.IdModulo)).ToList(),
                    lstModulosConsultor = loja.modulos.Where(m => m.flAtivo == "Sim").ToList(),
                });
            }));

            api.MapPost("/api/Consultor/PostAgendamentoContato", SeguroCorpo<ContatoPost>((ctx, eu, c) =>
            {
                if (!eu.flConsultor || c == null || loja.usuarios.All(u => u.idParticipante != c.idParticipante) || loja.modulos.All(m => m.IdModulo != c.IdModulo))
                    return Json(false);
                loja.agendamentos.Add(new Agendamento { dsConsultor = eu.dsEmail, IdModulo = c.IdModulo, idParticipante = c.idParticipante, dtRetorno = c.dtRetorno, dsAnotacao = c.dsAnotacao });
                return Json(true);
            }));

            api.MapGet("/api/Consultor/GetEventos", Consultor((ctx, eu) => Json(loja.eventos.Select(EventoDto).ToList())));

            api.MapGet("/api/Consultor/GetVouchersEvento", Consultor((ctx, eu) => Json(loja.vouchers
                .Where(v => v.idEvento == Int(ctx, "p_idEvento"))
                .Select(v => new { v.id, v.tpVoucher, v.dsTituloVoucher, dtVoucher = loja.Dia(v.dia).ToString("dd/MM/yyyy"), hrVoucher = v.hora, dtAgenda = (DateTime?)loja.Dia(v.dia) })
                .ToList())));

            api.MapPost("/api/Consultor/PostConfirmarPresencaParticipante", Consultor((ctx, eu) =>
                Json(Confirmar(eu, Int(ctx, "p_idParticipante"), Int(ctx, "p_idVoucher"), Texto(ctx, "p_tpVoucher")))));

            api.MapPost("/api/Consultor/PostConfirmarPresencaParticipanteAutomatico", Consultor((ctx, eu) =>
            {
                var qr = loja.voucherQrs.FirstOrDefault(q => q.cdQrCode == Texto(ctx, "p_dsQrCode"));
                return Json(qr != null && Confirmar(eu, qr.idParticipante, qr.idVoucher, null));
            }));
        }

        /// <summary>
        /// Records attendance on a voucher for a participant of its event (and of its workshop, for
        /// a workshop's voucher); a second confirmation changes nothing and is still true.
        /// </summary>
        static bool Confirmar(Usuario consultor, int idParticipante, int idVoucher, string tpVoucher)
        {
            var v = loja.vouchers.FirstOrDefault(x => x.id == idVoucher && (tpVoucher == null || x.tpVoucher == tpVoucher));
            var p = loja.usuarios.FirstOrDefault(u => u.idParticipante == idParticipante);
            if (v == null || p == null || !Inscrito(p, v.idEvento) || (v.tpVoucher == "OFICINA" && !p.oficinas.Contains(v.idReferencia ?? 0)))
                return false;
            if (!loja.presencas.Any(x => x.idVoucher == idVoucher && x.idParticipante == idParticipante))
                loja.presencas.Add(new Presenca { idVoucher = idVoucher, idParticipante = idParticipante, dsConsultor = consultor.dsEmail, dtPresenca = DateTime.Now });
            return true;
        }

        // ---------- files ----------

        static void MapearArquivos(WebApplication app)
        {
            app.MapGet("/arquivos/feed/{idFeed:int}", (int idFeed) =>
            {
                lock (loja)
                {
                    var p = loja.posts.FirstOrDefault(x => x.idFeed == idFeed && x.fotoBase64 != null);
                    return p == null ? Results.NotFound() : Results.Bytes(Convert.FromBase64String(p.fotoBase64), "image/jpeg");
                }
            });

            // A certificate is made from the store when asked for.
            app.MapGet("/arquivos/certificado/{id:int}", (int id) =>
            {
                lock (loja)
                {
                    var c = loja.certificados.FirstOrDefault(x => x.id == id);
                    if (c == null)
                        return Results.NotFound();
                    var u = loja.UsuarioPorEmail(c.dsEmail);
                    var e = loja.eventos.First(x => x.idEvento == c.idEvento);
                    var s = loja.sessoes.FirstOrDefault(x => x.id == c.idOficina && x.tp == "PO");
                    var texto = $"%PDF-1.4\nCertificado de participação\n{u.nmUsuario} participou {(s == null ? "do evento" : $"da oficina {s.nome}, {s.nrCargaHoraria} horas, no evento")} {e.nmEvento}.\n";
                    return Results.Bytes(Encoding.UTF8.GetBytes(texto), "application/pdf");
                }
            });

            app.MapGet("/arquivos/{nome}", (string nome) =>
            {
                lock (loja)
                    return loja.arquivos.TryGetValue(nome, out var a) ? Results.Bytes(Bytes(a), a.tipo) : Results.NotFound();
            });
        }
    }
}
