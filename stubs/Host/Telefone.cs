// Stand-in for the phone and the app's Android head: it starts Xamarin.Forms on the platform in
// Plataforma.cs, creates App, plays the renderer's part (pages appear and disappear as they become
// current, alerts wait for an answer) and takes a person's commands. Tests drive the same class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GARVEDOR.MobileApp.Eventos;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Stubs;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    public class Telefone
    {
        public const string Ajuda =
            "comandos: tap N | type N <texto> | pick N <item> | toggle N | item N | long N | refresh N | more N | tab N | back | rede on|off | quit (linha vazia: atualiza a tela)";

        /// <summary>A DisplayAlert or DisplayActionSheet waiting for the person's answer.</summary>
        public class Dialogo
        {
            public string Titulo;
            public string Mensagem;
            public List<string> Opcoes = new List<string>();
            public Action<string> Responder;
        }

        readonly LacoUi laco = new LacoUi();
        readonly List<Page> cadeia = new List<Page>();
        readonly System.Runtime.CompilerServices.ConditionalWeakTable<WebView, string> carregadas =
            new System.Runtime.CompilerServices.ConditionalWeakTable<WebView, string>();
        Page raizAnterior;
        readonly Action<string> escrever;
        Tela tela;

        public List<Dialogo> Dialogos { get; } = new List<Dialogo>();

        /// <summary>How long a command may keep the app busy before the screen is shown anyway.</summary>
        public TimeSpan Limite { get; set; } = TimeSpan.FromSeconds(20);

        /// <param name="escrever">Where the phone writes what it shows outside the app's pages.</param>
        /// <param name="perguntar">Answers what the device asks the person (QR text, a photo file).</param>
        public Telefone(Action<string> escrever, Func<string, string> perguntar)
        {
            this.escrever = escrever;
            Aparelho.Mostrar = (tipo, texto) => escrever($">> {tipo}: {texto}");
            Aparelho.Perguntar = pergunta => Task.FromResult(perguntar(pergunta));
            laco.Erro = e => escrever($">> erro do app: {e.GetType().Name}: {e.Message}");
            laco.DepoisDeCadaAcao = SeguirPaginas;
        }

        /// <summary>
        /// Starts the phone with its data folder and network, points the app at the Web API and
        /// creates App, then waits for its start to settle.
        /// </summary>
        public void Iniciar(string webApiUrl, string pastaDados, bool online = true)
        {
            Directory.CreateDirectory(pastaDados);
            Aparelho.PastaDados = pastaDados;
            Aparelho.Online = online;
            // The app's own data folder (LocalApplicationData) lies in the phone's data folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", pastaDados);

            Device.PlatformServices = new Plataforma(laco);
            // Animations tick on this phone's loop, also when an earlier phone ran in this process.
            Ticker.SetDefault(Device.PlatformServices.CreateTicker());
            Device.Info = new InfoAparelho();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, RecursosSistema>();
            DependencyService.RegisterSingleton<IDeserializer>(new PropriedadesEmArquivo(pastaDados));
            AppSettings.WebApiUrl = webApiUrl;

            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (pagina, a) => Dialogos.Add(new Dialogo
            {
                Titulo = a.Title,
                Mensagem = a.Message,
                Opcoes = new[] { a.Accept, a.Cancel }.Where(o => o != null).ToList(),
                Responder = r => a.SetResult(r == a.Accept),
            }));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (pagina, a) => Dialogos.Add(new Dialogo
            {
                Titulo = a.Title,
                Opcoes = new[] { a.Cancel, a.Destruction }.Concat(a.Buttons ?? Enumerable.Empty<string>()).Where(o => o != null).ToList(),
                Responder = a.SetResult,
            }));

            // A phone starts with no popup left from a run before.
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync(false);
            cadeia.Clear();
            raizAnterior = null;
            Dialogos.Clear();

            Rodar(() => new App());
        }

        /// <summary>The screen as text, numbering what can be used.</summary>
        public string Tela()
        {
            tela = new Tela(this);
            return tela.Desenhar();
        }

        /// <summary>Runs one command and waits for the app's work to settle.</summary>
        public void Executar(string comando)
        {
            var partes = comando.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (partes.Length == 0)
            {
                Esperar();
                return;
            }
            var verbo = partes[0].ToLowerInvariant();
            if (verbo == "back")
            {
                Rodar(Voltar);
                return;
            }
            if (verbo == "rede" && partes.Length > 1)
            {
                Aparelho.Online = partes[1] == "on";
                return;
            }
            if (partes.Length < 2 || !int.TryParse(partes[1], out var numero))
                throw new ArgumentException(Ajuda);
            if (tela == null)
                throw new ArgumentException("veja a tela antes de usar um número");
            var acao = tela.Acao(verbo, numero, partes.Length > 2 ? partes[2] : "");
            tela = null;
            Rodar(acao);
        }

        /// <summary>Runs the app's pending work (timers, replies that arrived) until it settles.</summary>
        public void Esperar() => Rodar();

        /// <summary>Runs the action on the app's loop, then its work, until it settles or a dialog waits.</summary>
        void Rodar(Action inicio = null) => laco.Rodar(() => Dialogos.Count > 0, Limite, inicio);

        /// <summary>
        /// The pages on screen, from MainPage or the top modal page down through the current page
        /// of each NavigationPage and TabbedPage.
        /// </summary>
        internal List<Page> PaginasAtuais()
        {
            var paginas = new List<Page>();
            var raiz = Application.Current?.MainPage;
            var modal = raiz?.Navigation.ModalStack.LastOrDefault();
            var pagina = modal ?? raiz;
            while (pagina != null)
            {
                paginas.Add(pagina);
                pagina = (pagina as IPageContainer<Page>)?.CurrentPage;
            }
            return paginas;
        }

        /// <summary>
        /// What a platform does when pages change: the ones no longer on screen disappear, the new
        /// ones are enabled and appear.
        /// </summary>
        void SeguirPaginas()
        {
            // A page that appears may change the pages again (the splash replaces MainPage).
            for (int vez = 0; vez < 10; vez++)
            {
                var raiz = Application.Current?.MainPage;
                if (raiz != raizAnterior)
                {
                    // A new MainPage gets a new platform: the modal pages of the old one are gone.
                    for (int i = raiz?.Navigation.ModalStack.Count ?? 0; i > 0 && raizAnterior != null; i--)
                        raiz.Navigation.PopModalAsync(false);
                    raizAnterior = raiz;
                }
                var atuais = PaginasAtuais();
                foreach (var pagina in atuais.Concat(raiz?.Navigation.ModalStack ?? new List<Page>()).Concat(PopupNavigation.Instance.PopupStack).Append(raiz).Where(p => p != null))
                    pagina.IsPlatformEnabled = true;
                foreach (var pagina in atuais.Concat(PopupNavigation.Instance.PopupStack))
                    CarregarPaginasWeb(pagina);
                if (atuais.SequenceEqual(cadeia))
                    return;
                foreach (var saiu in cadeia.Where(p => !atuais.Contains(p)).Reverse().ToList())
                    saiu.SendDisappearing();
                var novas = atuais.Where(p => !cadeia.Contains(p)).ToList();
                cadeia.Clear();
                cadeia.AddRange(atuais);
                foreach (var nova in novas)
                    nova.SendAppearing();
            }
        }

        /// <summary>
        /// What a WebView's renderer does with a new address: it navigates there and tells the page
        /// it did. The host shows the address and fetches nothing.
        /// </summary>
        void CarregarPaginasWeb(Element elemento)
        {
            if (elemento is WebView web && web.Source is UrlWebViewSource fonte && fonte.Url != null
                && !(carregadas.TryGetValue(web, out var url) && url == fonte.Url))
            {
                carregadas.AddOrUpdate(web, fonte.Url);
                ((IWebViewController)web).SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, fonte, fonte.Url));
                ((IWebViewController)web).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, fonte, fonte.Url, WebNavigationResult.Success));
            }
            foreach (var filho in ((IElementController)elemento).LogicalChildren.ToList())
                CarregarPaginasWeb(filho);
        }

        /// <summary>The hardware back button.</summary>
        void Voltar()
        {
            if (Dialogos.Count > 0)
            {
                var dialogo = Dialogos[Dialogos.Count - 1];
                Dialogos.Remove(dialogo);
                dialogo.Responder(null);
                return;
            }
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                if (!popups[popups.Count - 1].SendBackButtonPressed())
                    PopupNavigation.Instance.PopAsync();
                return;
            }
            var raiz = Application.Current.MainPage;
            var modal = raiz.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                    raiz.Navigation.PopModalAsync();
                return;
            }
            if (!raiz.SendBackButtonPressed())
                escrever(">> o app iria para o fundo (nada a voltar)");
        }
    }
}
