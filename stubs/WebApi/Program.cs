// Stand-in for the app's Web API server: REST routes (Rotas.cs), the chat hub (Chat.cs) and the
// files it serves, over an in-memory store loaded from seed.json (Loja.cs).
// Start: dotnet run --project stubs/WebApi -- --urls http://127.0.0.1:5080
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace WebApi
{
    public static class Servidor
    {
        public static void Main(string[] args) => Criar(args).Run();

        /// <summary>The store of the server made last.</summary>
        public static Loja Loja { get; private set; }

        /// <summary>The server, bound to 127.0.0.1 (--urls changes that), with the seed beside it.</summary>
        public static WebApplication Criar(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            if (!args.Any(a => a.StartsWith("--urls")))
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            var app = builder.Build();
            Loja = Loja.Carregar(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            Rotas.Mapear(app, Loja);
            ChatHub.Mapear(app);
            return app;
        }
    }
}
