using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GARVEDOR.MobileApp.Eventos;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using Host;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GARVEDOR.MobileApp.Eventos.Tests
{
    /// <summary>
    /// A phone in the host stand-in, running App against a fresh stand-in server: a test types the
    /// commands a person would and reads the screen.
    /// </summary>
    public sealed class Celular : IDisposable
    {
        readonly WebApplication servidor;

        public string Api { get; }
        public string Pasta { get; } = Path.Combine(Path.GetTempPath(), "celular-" + Guid.NewGuid().ToString("N"));
        public Telefone Telefone { get; private set; }
        public List<string> Saida { get; } = new List<string>();
        public Queue<string> Respostas { get; } = new Queue<string>();
        public string Tela { get; private set; }

        public Celular(bool online = true)
        {
            servidor = WebApi.Servidor.Criar(new[] { "--urls", "http://127.0.0.1:0" });
            servidor.StartAsync().GetAwaiter().GetResult();
            Api = servidor.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            Ligar(online);
        }

        /// <summary>Starts the phone with its data folder, as a new process would.</summary>
        public void Ligar(bool online = true, string api = null)
        {
            UsuarioServices.UsuarioApp = new Usuario();
            ChatServices.IsConectou = false;
            Telefone = new Telefone(Saida.Add, pergunta => Respostas.Count > 0 ? Respostas.Dequeue() : null);
            Telefone.Iniciar(api ?? Api, Pasta, online);
            Tela = Telefone.Tela();
        }

        /// <summary>An address on a loopback port where nothing listens: the server out of reach.</summary>
        public static string Fora()
        {
            var livre = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            livre.Start();
            livre.Stop();
            return $"http://127.0.0.1:{((System.Net.IPEndPoint)livre.LocalEndpoint).Port}";
        }

        public void ServidorFora() => AppSettings.WebApiUrl = Fora();

        public void ServidorDeVolta() => AppSettings.WebApiUrl = Api;

        /// <summary>Opens a screen with the server out of reach: it says so, and the person answers Ok.</summary>
        public string AbrirSemServidor(string menu)
        {
            ServidorFora();
            Tocar(menu);
            Assert.Contains("Não foi possível se conectar", Tela);
            return Tocar("(Ok)");
        }

        public bool Erros => Saida.Any(s => s.StartsWith(">> erro do app"));

        public string Fazer(string comando)
        {
            Telefone.Executar(comando);
            return Tela = Telefone.Tela();
        }

        /// <summary>Lets the app's pending work run (replies, live messages) and reads the screen.</summary>
        public string Esperar()
        {
            Telefone.Esperar();
            return Tela = Telefone.Tela();
        }

        /// <summary>
        /// The number for the text: the mark nearest before it on its line ("abas: [1] Login [2]
        /// Eventos" gives 2 for "Eventos"), else the first mark after it (a row's button).
        /// </summary>
        public int N(string texto)
        {
            var i = Tela.IndexOf(texto, StringComparison.Ordinal);
            Assert.True(i >= 0, $"'{texto}' não está na tela:\n{Tela}");
            var inicioLinha = Tela.LastIndexOf('\n', i) + 1;
            var marcas = Regex.Matches(Tela, @"\[(\d+)\]");
            var marca = marcas.LastOrDefault(m => m.Index >= inicioLinha && m.Index < i) ?? marcas.FirstOrDefault(m => m.Index > i);
            Assert.True(marca != null, $"nada para usar perto de '{texto}':\n{Tela}");
            return int.Parse(marca.Groups[1].Value);
        }

        public string Tocar(string texto) => Fazer($"tap {N(texto)}");

        public string Digitar(string campo, string valor) => Fazer($"type {N(campo)} {valor}");

        public string Entrar(string email, string senha)
        {
            Digitar("Email da Inscrição", email);
            Digitar("Senha Cadastrada", senha);
            return Tocar("(ACESSAR)");
        }

        /// <summary>Logs in and opens one of the user's events on its home page.</summary>
        public string EntrarNoEvento(string email, string senha, string local)
        {
            Entrar(email, senha);
            Fazer($"item {N(local)}");
            Assert.Contains("== HomeLogadoView", Tela);
            return Tela;
        }

        public void Dispose()
        {
            ChatServices.DesconetarNoChat();
            servidor.StopAsync().GetAwaiter().GetResult();
            try { Directory.Delete(Pasta, true); } catch (IOException) { }
        }
    }
}
