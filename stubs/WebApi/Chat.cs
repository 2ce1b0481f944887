// Stand-in for the app's Web API server: the chat hub. No SignalR 2 server package is served
// here, so this is the part of the ASP.NET SignalR 2 protocol that the app's client
// (Microsoft.AspNet.SignalR.Client 2.4.2) uses: negotiate, connect and start over server-sent
// events or long polling, send, poll, ping and abort. The hub "ChatHub" takes
// SendChatMessage(friendEmail, text) and calls RecebeMensagem(senderEmail, text) on every
// connection of that friend; the connection's user is the dsEmail header it connects with.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;

namespace WebApi
{
    public static class ChatHub
    {
        class Conexao
        {
            public string Email;
            public readonly Channel<string> Fila = Channel.CreateUnbounded<string>();
            public readonly CancellationTokenSource Fim = new CancellationTokenSource();

            /// <summary>The invocations queued for this connection, taken off the queue.</summary>
            public List<string> Tirar()
            {
                var lidas = new List<string>();
                while (Fila.Reader.TryRead(out var m))
                    lidas.Add(m);
                return lidas;
            }
        }

        static readonly ConcurrentDictionary<string, Conexao> conexoes = new ConcurrentDictionary<string, Conexao>();
        static long ultimaMensagem;

        public static void Mapear(WebApplication app)
        {
            var sr = app.MapGroup("/{prefixo:regex(^(?i)(garvedor|np)$)}/eventos/chatmobile/signalr");
            // Open connections end when the server stops, so it need not wait for them.
            app.Lifetime.ApplicationStopping.Register(() =>
            {
                foreach (var token in conexoes.Keys.ToList())
                    if (conexoes.TryRemove(token, out var c))
                        c.Fim.Cancel();
            });

            sr.MapGet("/negotiate", (HttpContext ctx) =>
            {
                // The token is a bare GUID that also serves as ConnectionId. An ASP.NET SignalR 2
                // server hands out a protected token built from the connection id and user; here
                // any request that repeats this string is taken as that connection.
                var token = Guid.NewGuid().ToString("N");
                conexoes[token] = new Conexao { Email = ctx.Request.Headers["dsEmail"].ToString() };
                // TryWebSockets is fixed at false, while a SignalR 2 server sets it when it
                // supports WebSockets, so the client goes straight to server-sent events or long
                // polling.
                return Results.Json(new
                {
                    Url = ctx.Request.Path.Value.Substring(0, ctx.Request.Path.Value.Length - "/negotiate".Length),
                    ConnectionToken = token,
                    ConnectionId = token,
                    KeepAliveTimeout = 20.0,
                    DisconnectTimeout = 30.0,
                    ConnectionTimeout = 110.0,
                    TryWebSockets = false,
                    ProtocolVersion = ctx.Request.Query["clientProtocol"].ToString(),
                    TransportConnectTimeout = 5.0,
                    LongPollDelay = 0.0,
                });
            });

            sr.MapMethods("/connect", new[] { "GET", "POST" }, Conectar);
            sr.MapMethods("/reconnect", new[] { "GET", "POST" }, Conectar);
            // Start answers without looking up the connection token, unlike a SignalR 2 server,
            // which rejects an unknown token.
            sr.MapGet("/start", () => Results.Json(new { Response = "started" }));
            sr.MapGet("/ping", () => Results.Json(new { Response = "pong" }));
            sr.MapPost("/send", (Func<HttpContext, Task<IResult>>)Enviar);
            sr.MapPost("/poll", Sondar);
            sr.MapPost("/abort", (HttpContext ctx) =>
            {
                if (conexoes.TryRemove(ctx.Request.Query["connectionToken"].ToString(), out var c))
                    c.Fim.Cancel();
                return Results.Ok();
            });
        }

        static Conexao DaRequisicao(HttpContext ctx) =>
            conexoes.TryGetValue(ctx.Request.Query["connectionToken"].ToString(), out var c) ? c : null;

        /// <summary>
        /// The cursor is one counter for the whole process. The stub never reads the messageId a
        /// client sends back, so nothing is replayed, whereas a SignalR 2 server resumes from that
        /// cursor.
        /// </summary>
        static string Cursor() => "d-" + Interlocked.Increment(ref ultimaMensagem);

        static string Resposta(IEnumerable<string> invocacoes, bool inicio = false) =>
            $"{{\"C\":\"{Cursor()}\",{(inicio ? "\"S\":1," : "")}\"M\":[{string.Join(",", invocacoes)}]}}";

        static async Task Conectar(HttpContext ctx)
        {
            var c = DaRequisicao(ctx);
            if (c == null)
            {
                ctx.Response.StatusCode = 400;
                return;
            }
            if (ctx.Request.Query["transport"] != "serverSentEvents")
            {
                ctx.Response.ContentType = "application/json";
                await ctx.Response.WriteAsync(Resposta(Enumerable.Empty<string>(), inicio: true));
                return;
            }
            ctx.Response.ContentType = "text/event-stream";
            ctx.Response.Headers.CacheControl = "no-cache";
            using var fim = CancellationTokenSource.CreateLinkedTokenSource(ctx.RequestAborted, c.Fim.Token);
            async Task Evento(string dados)
            {
                await ctx.Response.WriteAsync($"data: {dados}\n\n");
                await ctx.Response.Body.FlushAsync();
            }
            try
            {
                await Evento("initialized");
                await Evento(Resposta(Enumerable.Empty<string>(), inicio: true));
                while (!fim.IsCancellationRequested)
                {
                    // Messages as they come, and a keep-alive every 10 seconds.
                    using var espera = CancellationTokenSource.CreateLinkedTokenSource(fim.Token);
                    espera.CancelAfter(TimeSpan.FromSeconds(10));
                    try
                    {
                        await c.Fila.Reader.WaitToReadAsync(espera.Token);
                    }
                    catch (OperationCanceledException) when (!fim.IsCancellationRequested)
                    {
                        await Evento("{}");
                        continue;
                    }
                    await Evento(Resposta(c.Tirar()));
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        static async Task Sondar(HttpContext ctx)
        {
            var c = DaRequisicao(ctx);
            if (c == null)
            {
                ctx.Response.StatusCode = 400;
                return;
            }
            using var espera = CancellationTokenSource.CreateLinkedTokenSource(ctx.RequestAborted, c.Fim.Token);
            // A poll returns an empty M list after 20 seconds, while a SignalR 2 server holds it
            // up to ConnectionTimeout, the 110 seconds sent in negotiate.
            espera.CancelAfter(TimeSpan.FromSeconds(20));
            try
            {
                await c.Fila.Reader.WaitToReadAsync(espera.Token);
            }
            catch (OperationCanceledException)
            {
            }
            ctx.Response.ContentType = "application/json";
            await ctx.Response.WriteAsync(Resposta(c.Tirar()));
        }

        static async Task<IResult> Enviar(HttpContext ctx)
        {
            var c = DaRequisicao(ctx);
            if (c == null)
                return Results.BadRequest();
            // The body is "data=<invocation JSON>", url-encoded; this client sends no Content-Type.
            using var leitor = new System.IO.StreamReader(ctx.Request.Body);
            var form = Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(await leitor.ReadToEndAsync());
            using var chamada = JsonDocument.Parse(form["data"].ToString());
            var raiz = chamada.RootElement;
            var id = raiz.GetProperty("I").ToString();
            var hub = raiz.GetProperty("H").GetString();
            var metodo = raiz.GetProperty("M").GetString();
            var args = raiz.GetProperty("A").EnumerateArray().Select(a => a.ValueKind == JsonValueKind.Null ? null : a.ToString()).ToList();
            if (!string.Equals(hub, "ChatHub", StringComparison.OrdinalIgnoreCase) || !string.Equals(metodo, "SendChatMessage", StringComparison.OrdinalIgnoreCase) || args.Count != 2)
                return Results.Json(new { I = id, E = $"'{metodo}' method could not be resolved." });
            var recebe = JsonSerializer.Serialize(new { H = "ChatHub", M = "RecebeMensagem", A = new[] { c.Email, args[1] } });
            foreach (var amigo in conexoes.Values.Where(x => Loja.Igual(x.Email, args[0])))
                amigo.Fila.Writer.TryWrite(recebe);
            return Results.Json(new { I = id });
        }
    }
}
