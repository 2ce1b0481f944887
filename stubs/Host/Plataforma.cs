// Stand-in for the phone's platform under Xamarin.Forms: the one UI loop that runs the app's
// work (posted callbacks, async continuations, timers), the platform services Forms asks for, and
// the storage of Application.Properties in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Stubs;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    /// <summary>
    /// The UI thread's loop. Whoever calls Rodar becomes the UI thread until it returns. Async void
    /// methods started on it are counted, so the loop knows when the app's work has settled.
    /// </summary>
    public class LacoUi : SynchronizationContext
    {
        class Temporizador
        {
            public DateTime Proximo;
            public TimeSpan Intervalo;
            public Func<bool> Acao;
        }

        readonly object trava = new object();
        readonly Queue<Action> fila = new Queue<Action>();
        readonly List<Temporizador> temporizadores = new List<Temporizador>();
        int operacoes;
        Thread threadUi;

        /// <summary>Told of every exception the app's work lets escape.</summary>
        public Action<Exception> Erro { get; set; } = e => { };

        /// <summary>Runs after each piece of work, so the platform can follow page changes.</summary>
        public Action DepoisDeCadaAcao { get; set; } = () => { };

        public bool NaThreadUi => Thread.CurrentThread == threadUi;

        public override void Post(SendOrPostCallback d, object state) => Enfileirar(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (NaThreadUi)
            {
                d(state);
                return;
            }
            using (var feito = new ManualResetEventSlim())
            {
                Enfileirar(() => { try { d(state); } finally { feito.Set(); } });
                feito.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref operacoes);

        public override void OperationCompleted() => Interlocked.Decrement(ref operacoes);

        public void Enfileirar(Action acao)
        {
            lock (trava)
            {
                fila.Enqueue(acao);
                Monitor.PulseAll(trava);
            }
        }

        public void Temporizar(TimeSpan intervalo, Func<bool> acao)
        {
            lock (trava)
            {
                temporizadores.Add(new Temporizador { Proximo = DateTime.UtcNow + intervalo, Intervalo = intervalo, Acao = acao });
                Monitor.PulseAll(trava);
            }
        }

        /// <summary>
        /// Runs the app's work on this thread until it has settled: nothing queued, no async void
        /// method still running and no timer due within half a second; or until the person
        /// is asked something (esperandoPessoa), or the time limit passes.
        /// </summary>
        public void Rodar(Func<bool> esperandoPessoa, TimeSpan limite, Action inicio = null)
        {
            var anterior = Current;
            threadUi = Thread.CurrentThread;
            SetSynchronizationContext(this);
            try
            {
                if (inicio != null)
                    Executar(inicio);
                var fim = DateTime.UtcNow + limite;
                while (true)
                {
                    Action acao = null;
                    lock (trava)
                    {
                        var agora = DateTime.UtcNow;
                        foreach (var t in temporizadores.Where(t => t.Proximo <= agora).ToList())
                        {
                            temporizadores.Remove(t);
                            fila.Enqueue(() =>
                            {
                                if (t.Acao())
                                    Temporizar(t.Intervalo, t.Acao);
                            });
                        }
                        if (fila.Count > 0)
                            acao = fila.Dequeue();
                        else
                        {
                            bool ocupado = Volatile.Read(ref operacoes) > 0
                                || temporizadores.Any(t => t.Proximo <= agora.AddSeconds(0.5));
                            // Android's main looper runs for the life of the app, but this loop
                            // returns once nothing is queued, no async void method is pending and
                            // no timer is due within half a second, or when the person is being
                            // asked something or the limit passes.
                            if (!ocupado || esperandoPessoa() || agora > fim)
                                return;
                            var espera = temporizadores.Count == 0 ? 50 : Math.Max(1, Math.Min(50, (int)(temporizadores.Min(t => t.Proximo) - agora).TotalMilliseconds));
                            Monitor.Wait(trava, espera);
                            continue;
                        }
                    }
                    Executar(acao);
                }
            }
            finally
            {
                SetSynchronizationContext(anterior);
            }
        }

        void Executar(Action acao)
        {
            try
            {
                acao();
            }
            catch (Exception e)
            {
                // The exception goes to Erro and the loop carries on, whereas on Android an
                // exception escaping the UI thread ends the app.
                Erro(e);
            }
            try
            {
                DepoisDeCadaAcao();
            }
            catch (Exception e)
            {
                Erro(e);
            }
        }
    }

    /// <summary>Xamarin.Forms' platform services on this console phone (an Android phone).</summary>
    public class Plataforma : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();
        readonly LacoUi laco;

        public Plataforma(LacoUi laco) => this.laco = laco;

        public bool IsInvokeRequired => !laco.NaThreadUi;

        /// <summary>
        /// Always Light here, while Android reports Dark when the system's night mode is on.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => laco.Enfileirar(action);

        public Ticker CreateTicker() => new Relogio(laco);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public Color GetNamedColor(string name) => Color.Default;

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small:
                case NamedSize.Caption: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large:
                case NamedSize.Title: return 22;
                case NamedSize.Header: return 24;
                case NamedSize.Subtitle: return 18;
                default: return 14;
            }
        }

        /// <summary>
        /// The cancellation token is ignored, so a cancelled load still downloads, while Android's
        /// platform passes the token to its request.
        /// </summary>
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            await http.GetStreamAsync(uri);

        public IIsolatedStorageFile GetUserStoreForApplication() => new ArmazenamentoApp(Path.Combine(Aparelho.PastaDados, "isolated"));

        public void OpenUriAction(Uri uri) => Aparelho.Mostrar("abrir", uri.ToString());

        public void StartTimer(TimeSpan interval, Func<bool> callback) => laco.Temporizar(interval, callback);

        public void QuitApplication() { }

        /// <summary>
        /// Every native view measures 100 by 20 here, whatever the constraints, where Android
        /// measures the native control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(100, 20));

        /// <summary>Animation frames, sent on the UI loop every 16 ms while animations run.</summary>
        class Relogio : Ticker
        {
            readonly LacoUi laco;
            Timer timer;

            public Relogio(LacoUi laco) => this.laco = laco;

            /// <summary>
            /// A fixed 16 ms thread timer posts the frames to the loop, in place of Android's
            /// display-synchronised frame callbacks.
            /// </summary>
            protected override void EnableTimer() =>
                timer = new Timer(_ => laco.Enfileirar(() => SendSignals()), null, 16, 16);

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }
    }

    /// <summary>The app's isolated storage (Forms keeps its image cache there), in the data folder.</summary>
    public class ArmazenamentoApp : IIsolatedStorageFile
    {
        readonly string raiz;

        public ArmazenamentoApp(string raiz)
        {
            this.raiz = raiz;
            Directory.CreateDirectory(raiz);
        }

        string Caminho(string path) => Path.Combine(raiz, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Caminho(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Caminho(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Caminho(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Caminho(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            Task.FromResult<Stream>(new FileStream(Caminho(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Caminho(path), mode, access, share));
    }

    /// <summary>A phone's screen: 360x640 at twice the density.</summary>
    public class InfoAparelho : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(720, 1280);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 2;
    }

    public class RecursosSistema : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary, so the device styles that Android supplies for Device.Styles are
        /// missing here.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Application.Properties, kept as JSON in the data folder.</summary>
    public class PropriedadesEmArquivo : IDeserializer
    {
        readonly string arquivo;

        public PropriedadesEmArquivo(string pasta) => arquivo = Path.Combine(pasta, "properties.json");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            // Json.NET gives values back as it reads them, with whole numbers as long and objects
            // as JObject, not as the types that were saved, unlike Forms' own store, which keeps
            // the saved types.
            IDictionary<string, object> props = File.Exists(arquivo)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(arquivo))
                : new Dictionary<string, object>();
            return Task.FromResult(props);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            File.WriteAllText(arquivo, JsonConvert.SerializeObject(properties));
            return Task.CompletedTask;
        }
    }
}
