/*
 * Builds the friends page entirely in code: a four-tab bar, a search bar, and three stacked
 * sections for friends, received requests and sent requests. Every tab, section, list and empty
 * notice gets its state through bindings to view-model properties and commands named by string, so
 * a renamed view-model member silently breaks the link. Section visibility is driven by view-model
 * flags, not by code here.
 */
using Lottie.Forms;
using MvvmHelpers;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    public partial class FrmAmigos : ContentPage
    {
        private ListView ListAmigos;
        private ListView ListAmigosRecebidos;
        private ListView ListAmigosEnviados;

        private void InitializeComponent()
        {
            Title = "Amigos";
            BackgroundColor = Color.FromRgb(250, 250, 250);

            var conteudo = new StackLayout { Spacing = 0 };

            var abas = new StackLayout
            {
                BackgroundColor = Recurso<Color>("ColorSecondary"),
                Padding = new Thickness(0, 12, 0, 8),
                Orientation = StackOrientation.Horizontal
            };
            abas.Children.Add(CriarAba("user-friends", "AMIGOS", "CmdClickTelaAmigos", "IsTabBarraAmigos"));
            abas.Children.Add(CriarAba("user-check", "SOLICITAÇÕES", "CmdClickTelaRecebidos", "IsTabBarraRecebidos"));
            abas.Children.Add(CriarAba("user-clock", "ENVIADOS", "CmdClickTelaEnviados", "IsTabBarraEnviados"));
            abas.Children.Add(CriarAba("barcode-read", "QR AMIGO", "CmdClickEscanearQrAmigo", null));
            conteudo.Children.Add(abas);

            var pesquisa = new SearchBar
            {
                Placeholder = "Pesquisar...",
                BackgroundColor = Color.Transparent,
                PlaceholderColor = Recurso<Color>("ColorPrimary")
            };
            pesquisa.SetBinding(SearchBar.TextProperty, "IsBarraPesquisa");
            pesquisa.SetBinding(SearchBar.SearchCommandProperty, "SearchCommand");
            var stackPesquisa = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            stackPesquisa.Children.Add(pesquisa);
            conteudo.Children.Add(stackPesquisa);

            // Amigos
            var stackAmigos = new StackLayout { Padding = new Thickness(10, 0, 10, 0) };
            stackAmigos.SetBinding(IsVisibleProperty, "IsStackAmigos");
            var animacao = new AnimationView
            {
                IsVisible = true,
                Animation = "round.json",
                AutoPlay = true,
                HeightRequest = 150,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(animacao, 1);
            var vazioAmigos = CriarAvisoVazio("Escaneie o seu primeiro amigo !!");
            vazioAmigos.Children.Insert(0, animacao);
            stackAmigos.Children.Add(vazioAmigos);

            ListAmigos = CriarLista("ItemsAmigos", "CmdAtualizaAmigos");
            ListAmigos.ItemSelected += ListAmigos_ItemSelected;
            ListAmigos.ItemTemplate = CriarTemplateAmigo();
            stackAmigos.Children.Add(ListAmigos);
            conteudo.Children.Add(stackAmigos);

            // Solicitações recebidas
            var stackRecebidos = new StackLayout { Padding = new Thickness(10, 0, 10, 0) };
            stackRecebidos.SetBinding(IsVisibleProperty, "IsStackRecebidos");
            stackRecebidos.Children.Add(CriarAvisoVazio("Nenhuma solicitação recebida."));

            ListAmigosRecebidos = CriarLista("ItemsAmigosRecebidos", "CmdAtualizaAmigosRecebidos");
            ListAmigosRecebidos.ItemSelected += ListAmigosRecebidos_ItemSelected;
            ListAmigosRecebidos.ItemTemplate = new DataTemplate(CriarCelulaSolicitacao);
            stackRecebidos.Children.Add(ListAmigosRecebidos);
            conteudo.Children.Add(stackRecebidos);

            // Solicitações enviadas
            var stackEnviados = new StackLayout { Padding = new Thickness(10, 0, 10, 0) };
            stackEnviados.SetBinding(IsVisibleProperty, "IsStackEnviados");
            stackEnviados.Children.Add(CriarAvisoVazio("Nenhuma solicitação enviada."));

            ListAmigosEnviados = CriarLista("ItemsAmigosEnviados", "CmdAtualizaAmigosEnviados");
            ListAmigosEnviados.ItemSelected += ListAmigosEnviados_ItemSelected;
            ListAmigosEnviados.ItemTemplate = new DataTemplate(new ah().LoadDataTemplate);
            stackEnviados.Children.Add(ListAmigosEnviados);
            conteudo.Children.Add(stackEnviados);

            Content = conteudo;
        }

        private StackLayout CriarAba(string icone, string titulo, string comando, string barraVisivel)
        {
            var aba = new StackLayout();
            var toque = new TapGestureRecognizer();
            toque.SetBinding(TapGestureRecognizer.CommandProperty, comando);
            aba.GestureRecognizers.Add(toque);

            aba.Children.Add(new Label
            {
                Text = icone,
                FontSize = 26,
                TextColor = Color.White,
                FontFamily = Recurso<string>("FontAwesomeProLight"),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            });
            aba.Children.Add(new Label
            {
                Text = titulo,
                TextColor = Color.White,
                FontSize = 13,
                FontFamily = Recurso<string>("OpenSansBoldFont")
            });

            var barra = new BoxView { HeightRequest = 2, Color = Color.White };
            // The QR tab passes null, so its underline stays hidden; the other tabs show theirs
            // while their view-model flag is true.
            if (barraVisivel != null)
                barra.SetBinding(IsVisibleProperty, barraVisivel);
            else
                barra.IsVisible = false;
            aba.Children.Add(barra);

            var centro = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            centro.Children.Add(aba);
            return centro;
        }

        private StackLayout CriarAvisoVazio(string texto)
        {
            var aviso = new StackLayout { Margin = new Thickness(20) };
            // The same flag is bound for all three sections, so each empty notice follows one
            // shared value rather than its own list's count.
            aviso.SetBinding(IsVisibleProperty, "IsListaAmigosVazio");
            aviso.Children.Add(new Label
            {
                Text = texto,
                FontSize = 15,
                TextColor = Recurso<Color>("ColorSecondary"),
                FontFamily = Recurso<string>("OpenSansBoldFont"),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            });
            return aviso;
        }

        private ListView CriarLista(string itens, string comandoAtualizar)
        {
            var lista = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                IsPullToRefreshEnabled = true,
                BackgroundColor = Color.FromRgb(250, 250, 250)
            };
            lista.SetBinding(ItemsView<Cell>.ItemsSourceProperty, itens);
            lista.SetBinding(ListView.RefreshCommandProperty, comandoAtualizar);
            // All three lists share this refreshing flag and the busy flag below, so they report
            // loading together.
            lista.SetBinding(ListView.IsRefreshingProperty, "IsRecarregando");

            var rolagem = new InfiniteScrollBehavior();
            rolagem.SetBinding(InfiniteScrollBehavior.IsLoadingMoreProperty, "IsBusy");
            lista.Behaviors.Add(rolagem);
            return lista;
        }

        private T Recurso<T>(string chave)
        {
            // Page resources take precedence over application ones; a key absent from both makes
            // the lookup fail, and a value of another type makes the cast throw.
            if (Resources != null && Resources.TryGetValue(chave, out var valor))
                return (T)valor;
            return (T)Application.Current.Resources[chave];
        }
    }
}
