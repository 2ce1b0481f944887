// Stand-in for the phone's renderer, as text: it writes the top page (dialog > popup > modal >
// navigation > tab) with its visible elements in order, numbers what a finger can use, and does
// what a finger does to a numbered element.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Flex.Controls;
using GARVEDOR.MobileApp.Eventos.Renderers;
using Lottie.Forms;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;

namespace Host
{
    public class Tela
    {
        /// <summary>Something numbered on the screen and what each command does to it.</summary>
        class Alvo
        {
            public Action Tocar;
            public Action<string> Digitar;
            public Func<string, Action> Escolher;
            public Action Alternar;
            public Action Selecionar;
            public Action Pressionar;
            public Action Recarregar;
            public Action Rolar;
        }

        // Views the host builds for CollectionView items are kept per item, like a platform's cells.
        static readonly ConditionalWeakTable<CollectionView, Dictionary<object, View>> itensColecao =
            new ConditionalWeakTable<CollectionView, Dictionary<object, View>>();

        readonly Telefone telefone;
        readonly List<Alvo> alvos = new List<Alvo>();
        readonly StringBuilder texto = new StringBuilder();

        public Tela(Telefone telefone) => this.telefone = telefone;

        public string Desenhar()
        {
            if (telefone.Dialogos.Count > 0)
            {
                var dialogo = telefone.Dialogos[telefone.Dialogos.Count - 1];
                Linha(0, $"== alerta: {dialogo.Titulo}");
                Linha(0, dialogo.Mensagem);
                foreach (var opcao in dialogo.Opcoes)
                    Linha(0, Numerar(new Alvo { Tocar = () => { telefone.Dialogos.Remove(dialogo); dialogo.Responder(opcao); } }) + $"({opcao})");
                return texto.ToString();
            }
            var paginas = telefone.PaginasAtuais();
            // Only the top pop-up's content is written; a real screen still shows the page beneath
            // it.
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                Linha(0, $"== pop-up {popups[popups.Count - 1].GetType().Name} sobre {paginas.LastOrDefault()?.GetType().Name}");
                Elemento(popups[popups.Count - 1].Content, 1);
                return texto.ToString();
            }
            var navegacao = paginas.OfType<NavigationPage>().LastOrDefault();
            var abas = paginas.OfType<TabbedPage>().LastOrDefault();
            var pagina = paginas.LastOrDefault();
            if (pagina == null)
                return "(sem tela)";
            Linha(0, $"== {pagina.GetType().Name}" + (string.IsNullOrEmpty(pagina.Title) ? "" : $": {pagina.Title}"));
            if (abas != null)
            {
                var linha = "abas:";
                for (int i = 0; i < abas.Children.Count; i++)
                {
                    var aba = abas.Children[i];
                    linha += " " + Numerar(new Alvo { Tocar = () => abas.CurrentPage = aba }) + (aba.Title ?? aba.GetType().Name) + (aba == abas.CurrentPage ? "*" : "");
                }
                Linha(0, linha);
            }
            if (navegacao != null)
            {
                // The navigation bar: the TitleView of the page in it, or of the tabbed page it holds.
                var titulo = paginas.Skip(paginas.IndexOf(navegacao) + 1).Select(NavigationPage.GetTitleView).FirstOrDefault(v => v != null);
                // The bar is written only when a TitleView is set, and no back button is offered
                // either way, unlike a real navigation bar.
                if (titulo != null && NavigationPage.GetHasNavigationBar(paginas[paginas.IndexOf(navegacao) + 1]))
                {
                    Linha(0, "barra:");
                    Elemento(titulo, 1);
                }
            }
            foreach (var item in pagina.ToolbarItems)
                Linha(0, Numerar(new Alvo { Tocar = () => ((IMenuItemController)item).Activate() }) + $"(barra: {item.Text})");
            // Only a ContentPage's content is drawn, so other page types show just their title,
            // tabs and toolbar items.
            Elemento((pagina as ContentPage)?.Content, 1);
            return texto.ToString();
        }

        /// <summary>What the command does to the numbered element; throws when it does not apply.</summary>
        public Action Acao(string verbo, int numero, string valor)
        {
            if (numero < 1 || numero > alvos.Count)
                throw new ArgumentException($"não há elemento {numero} na tela");
            var alvo = alvos[numero - 1];
            Action acao;
            switch (verbo)
            {
                case "tap": acao = alvo.Tocar; break;
                case "type": acao = alvo.Digitar == null ? null : (Action)(() => alvo.Digitar(valor)); break;
                case "pick": acao = alvo.Escolher?.Invoke(valor); break;
                case "toggle": acao = alvo.Alternar; break;
                case "item": acao = alvo.Selecionar; break;
                case "long": acao = alvo.Pressionar; break;
                case "refresh": acao = alvo.Recarregar; break;
                case "more": acao = alvo.Rolar; break;
                case "tab": acao = alvo.Tocar; break;
                default: throw new ArgumentException(Telefone.Ajuda);
            }
            if (acao == null)
                throw new ArgumentException($"'{verbo}' não se aplica ao elemento {numero}");
            return acao;
        }

        string Numerar(Alvo alvo)
        {
            alvos.Add(alvo);
            return $"[{alvos.Count}] ";
        }

        void Linha(int nivel, string linha)
        {
            if (!string.IsNullOrWhiteSpace(linha))
                texto.Append(new string(' ', nivel * 2)).AppendLine(linha.Replace("\r", "").Replace("\n", " / "));
        }

        void Elemento(Element elemento, int nivel)
        {
            if (elemento == null || (elemento is VisualElement visual && !visual.IsVisible))
                return;
            var view = elemento as View;
            var toques = view?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() ?? new List<TapGestureRecognizer>();
            var longo = view != null && view.Effects.OfType<LongPressedEffect>().Any();
            if (toques.Count > 0 || longo)
            {
                // A tappable area: one line with its texts, or its own line above its parts.
                var alvo = new Alvo();
                if (toques.Count > 0)
                    alvo.Tocar = () => toques.ForEach(t => t.SendTapped(view));
                if (longo)
                    alvo.Pressionar = () => LongPressedEffect.GetCommand(view)?.Execute(LongPressedEffect.GetCommandParameter(view));
                if (Recolher(t => t.Conteudo(elemento, 0), Numerar(alvo) + (toques.Count > 0 ? "(toque" + (longo ? ", pressionar" : "") + ") " : "(pressionar) "), nivel))
                    return;
            }
            Conteudo(elemento, nivel);
        }

        /// <summary>
        /// Writes the element after its mark: on one line when nothing in it is numbered, else the
        /// mark on its own line and the parts below. True when it wrote one line.
        /// </summary>
        bool Recolher(Action<Tela> desenhar, string marca, int nivel)
        {
            var sub = new Tela(telefone);
            sub.alvos.AddRange(alvos);
            desenhar(sub);
            if (sub.alvos.Count == alvos.Count)
            {
                Linha(nivel, marca + string.Join(" | ", sub.texto.ToString().Split('\n').Select(l => l.Trim()).Where(l => l != "")));
                return true;
            }
            Linha(nivel, marca);
            return false;
        }

        void Conteudo(Element elemento, int nivel)
        {
            switch (elemento)
            {
                case Label label:
                    Linha(nivel, label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text);
                    break;
                case Button botao:
                    // Only Clicked is sent here; a real tap also raises Pressed and Released on
                    // the button.
                    Linha(nivel, Numerar(new Alvo { Tocar = () => ((IButtonController)botao).SendClicked() }) + $"({botao.Text})");
                    break;
                case FlexButton flex:
                    Linha(nivel, Numerar(new Alvo { Tocar = flex.SendClicked }) + $"({flex.Text})");
                    break;
                case SearchBar busca:
                    // Typing sets the text and presses search in one step, where a real keyboard
                    // does these as two separate actions.
                    Linha(nivel, Numerar(new Alvo { Digitar = v => { busca.Text = v; busca.OnSearchButtonPressed(); } }) + $"busca '{busca.Placeholder}': {busca.Text}");
                    break;
                case InputView campo:
                    var placeholder = (campo as Entry)?.Placeholder ?? (campo as Editor)?.Placeholder;
                    var valor = (campo as Entry)?.IsPassword == true ? new string('*', campo.Text?.Length ?? 0) : campo.Text;
                    Linha(nivel, Numerar(new Alvo { Digitar = v => campo.Text = v }) + $"campo '{placeholder}': {valor}");
                    break;
                case Switch chave:
                    Linha(nivel, Numerar(new Alvo { Alternar = () => chave.IsToggled = !chave.IsToggled }) + (chave.IsToggled ? "[x]" : "[ ]"));
                    break;
                case Picker picker:
                    Linha(nivel, Numerar(new Alvo { Escolher = v => { var i = Opcao(picker, v); return () => picker.SelectedIndex = i; } })
                        + $"escolha '{picker.Title}': {picker.SelectedItem} (opções: {string.Join(" | ", picker.Items)})");
                    break;
                case DatePicker data:
                    Linha(nivel, Numerar(new Alvo { Digitar = v => data.Date = DateTime.ParseExact(v, "dd/MM/yyyy", null) }) + $"data: {data.Date:dd/MM/yyyy}");
                    break;
                case ZXingBarcodeImageView codigo:
                    Linha(nivel, $"código {codigo.BarcodeFormat}: {codigo.BarcodeValue}");
                    break;
                case Image imagem:
                    Linha(nivel, "imagem: " + Fonte(imagem.Source));
                    break;
                case WebView web:
                    Linha(nivel, "página: " + ((web.Source as UrlWebViewSource)?.Url ?? (web.Source == null ? "" : "(html)")));
                    break;
                case ActivityIndicator indicador:
                    if (indicador.IsRunning)
                        Linha(nivel, "(carregando)");
                    break;
                case AnimationView animacao:
                    Linha(nivel, $"(animação {animacao.Animation})");
                    break;
                case ZXingScannerView scanner:
                    if (scanner.IsScanning)
                        Linha(nivel, Numerar(new Alvo { Tocar = () => scanner.SendScanResult(Stubs.Aparelho.Perguntar("câmera: texto do QR code").Result) }) + "(câmera lendo QR code)");
                    break;
                case ListView lista:
                    Lista(lista, nivel);
                    break;
                case CollectionView colecao:
                    Colecao(colecao, nivel);
                    break;
                case ScrollView rolagem:
                    Elemento(rolagem.Content, nivel);
                    break;
                case ContentView conteudo:
                    Elemento(conteudo.Content, nivel);
                    break;
                case Layout<View> layout:
                    foreach (var filho in layout.Children)
                        Elemento(filho, nivel);
                    break;
            }
        }

        /// <summary>The index of the item named, or numbered from 1; an item the picker lacks is refused.</summary>
        static int Opcao(Picker picker, string valor)
        {
            var i = int.TryParse(valor, out var n) ? n - 1 : picker.Items.IndexOf(valor);
            if (i < 0 || i >= picker.Items.Count)
                throw new ArgumentException($"'{valor}' não está entre as opções");
            return i;
        }

        string Fonte(ImageSource fonte)
        {
            switch (fonte)
            {
                case UriImageSource uri: return uri.Uri?.ToString();
                case FileImageSource arquivo: return arquivo.File;
                case StreamImageSource fluxo:
                    // As an image loader does, a stream that fails leaves the image empty.
                    try
                    {
                        using (var memoria = new MemoryStream())
                        {
                            fluxo.Stream(CancellationToken.None).Result.CopyTo(memoria);
                            var bytes = memoria.ToArray();
                            var png = bytes.Length > 4 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                            return $"({bytes.Length} bytes{(png ? ", PNG" : "")})";
                        }
                    }
                    catch (Exception)
                    {
                        return "(imagem inválida)";
                    }
                default: return "";
            }
        }

        void Lista(ListView lista, int nivel)
        {
            var controle = (IListViewController)lista;
            var itens = ((ITemplatedItemsView<Cell>)lista).TemplatedItems;
            Cell ultima = null;
            Linha(nivel, Numerar(new Alvo
            {
                Recarregar = lista.IsPullToRefreshEnabled ? controle.SendRefreshing : (Action)null,
                Rolar = () => { if (ultima != null) controle.SendCellAppearing(ultima); },
            }) + "lista" + (lista.IsRefreshing ? " (atualizando)" : ""));
            if (lista.IsGroupingEnabled)
            {
                for (int g = 0; g < itens.Count; g++)
                {
                    var grupo = itens.GetGroup(g);
                    Celula(grupo.HeaderContent, nivel + 1, null);
                    for (int i = 0; i < grupo.Count; i++)
                    {
                        int gi = g, ii = i;
                        ultima = grupo[i];
                        Celula(ultima, nivel + 2, () => lista.NotifyRowTapped(gi, ii, null));
                    }
                }
            }
            else
            {
                for (int i = 0; i < itens.Count; i++)
                {
                    int ii = i;
                    ultima = itens[i];
                    Celula(ultima, nivel + 1, () => lista.NotifyRowTapped(ii, null));
                }
            }
        }

        void Celula(Cell celula, int nivel, Action selecionar)
        {
            if (celula == null)
                return;
            var marca = selecionar == null ? "" : Numerar(new Alvo { Selecionar = selecionar }) + "• ";
            if (celula is TextCell texto)
            {
                Linha(nivel, marca + texto.Text + (string.IsNullOrEmpty(texto.Detail) ? "" : " — " + texto.Detail));
                return;
            }
            var view = (celula as ViewCell)?.View;
            if (!Recolher(t => t.Elemento(view, 0), marca == "" ? "— " : marca, nivel))
                Elemento(view, nivel + 1);
        }

        void Colecao(CollectionView colecao, int nivel)
        {
            // An EmptyView that is neither a view nor null is written as its ToString, with no
            // EmptyViewTemplate applied as a real CollectionView would.
            var itens = (colecao.ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            if (itens.Count == 0)
            {
                if (colecao.EmptyView is View vazio)
                    Elemento(vazio, nivel);
                else
                    Linha(nivel, colecao.EmptyView?.ToString());
                return;
            }
            // Each item's view is built once and kept, never recycled as a real CollectionView
            // does, so a later template change does not reach items already drawn and views of
            // removed items stay in the table.
            var views = itensColecao.GetOrCreateValue(colecao);
            foreach (var item in itens)
            {
                if (!views.TryGetValue(item, out var view))
                {
                    var template = colecao.ItemTemplate is DataTemplateSelector seletor ? seletor.SelectTemplate(item, colecao) : colecao.ItemTemplate;
                    view = (View)template.CreateContent();
                    view.BindingContext = item;
                    view.Parent = colecao;
                    views[item] = view;
                }
                if (!Recolher(t => t.Elemento(view, 0), "— ", nivel))
                    Elemento(view, nivel + 1);
            }
        }
    }
}
