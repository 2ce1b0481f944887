/*
 * Builds the certificates page in code: a title bar with a bound title, a Lottie loading
 * animation, an event section with name, status and view/download buttons, and a workshop list.
 * The bound IsBusy value drives visibility, with the animation shown while busy and the sections
 * shown only when not busy, through the InverseBoolConverter resource. Fonts, colours and the
 * converter come from application resources, so those keys must exist before InitializeComponent
 * runs.
 */
using System;

using Flex.Controls;
using Lottie.Forms;

using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    public partial class CertificadosView : ContentPage
    {
        /// <summary>
        /// Centre and right stacks of the title bar; the right one is added empty.
        /// </summary>
        private StackLayout StkNavigationCenter;
        private StackLayout StkNavigationDireita;
        private Label LabelnmEvento;
        /// <summary>
        /// Icon and text spans share one formatted status label, so both render on one line.
        /// </summary>
        private Span IcoStatusEvento;
        private Span LabelStatusTextoEvento;
        private StackLayout StackOperacoesEvento;
        private ListView CollectionOficinas;

        private void InitializeComponent()
        {
            var inverseBool = Recurso<IValueConverter>("InverseBoolConverter");
            var fonteNegrito = Recurso<string>("OpenSansBoldFont");
            var fonteIcones = Recurso<string>("FontAwesomeProLight");
            var corPrimaria = Recurso<Color>("ColorPrimary");
            var corSecundaria = Recurso<Color>("ColorSecondary");

            var labelTitulo = new Label
            {
                FontSize = 20,
                FontFamily = fonteNegrito,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            labelTitulo.SetBinding(Label.TextProperty, "IsTitle");

            StkNavigationCenter = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            StkNavigationCenter.Children.Add(labelTitulo);

            StkNavigationDireita = new StackLayout { HorizontalOptions = LayoutOptions.EndAndExpand };

            var titleView = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill
            };
            titleView.Children.Add(new StackLayout { HorizontalOptions = LayoutOptions.StartAndExpand });
            titleView.Children.Add(StkNavigationCenter);
            titleView.Children.Add(StkNavigationDireita);
            NavigationPage.SetTitleView(this, titleView);

            var conteudo = new StackLayout();

            var animacao = new AnimationView
            {
                AutoPlay = true,
                HeightRequest = 200,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            animacao.SetValue(AnimationView.AnimationProperty, "leds.json");
            animacao.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            Grid.SetRow(animacao, 1);
            conteudo.Children.Add(animacao);

            conteudo.Children.Add(CriarCabecalhoSecao("landmark", "Evento", fonteIcones, fonteNegrito, corSecundaria, inverseBool));

            LabelnmEvento = new Label
            {
                FontFamily = fonteNegrito,
                FontSize = 15,
                TextColor = corPrimaria,
                LineBreakMode = LineBreakMode.WordWrap
            };

            var stackNome = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(5, 0, 5, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(stackNome, 0);
            stackNome.Children.Add(LabelnmEvento);

            IcoStatusEvento = new Span { FontFamily = fonteIcones, FontSize = 15 };
            LabelStatusTextoEvento = new Span { FontSize = 14 };

            var textoStatus = new FormattedString();
            textoStatus.Spans.Add(IcoStatusEvento);
            textoStatus.Spans.Add(LabelStatusTextoEvento);

            var labelStatus = new Label
            {
                Margin = new Thickness(5, 0, 5, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FormattedText = textoStatus
            };

            StackOperacoesEvento = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            StackOperacoesEvento.Children.Add(CriarBotaoOperacao("eye", "Visualizar", new Thickness(0, 0, 10, 0), fonteIcones, corSecundaria, VisualizarCertificado_Clicked));
            StackOperacoesEvento.Children.Add(CriarBotaoOperacao("download", "Download", new Thickness(0), fonteIcones, corSecundaria, DownloadCertificado_Clicked));

            var stackStatus = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(stackStatus, 1);
            stackStatus.Children.Add(labelStatus);
            stackStatus.Children.Add(StackOperacoesEvento);

            var gridEvento = new Grid();
            gridEvento.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridEvento.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridEvento.Children.Add(stackNome);
            gridEvento.Children.Add(stackStatus);

            var stackEvento = new StackLayout();
            stackEvento.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: inverseBool));
            stackEvento.Children.Add(gridEvento);
            stackEvento.Children.Add(new BoxView
            {
                HeightRequest = 1,
                Color = Color.FromHex("#ECECEC"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            });
            conteudo.Children.Add(stackEvento);

            conteudo.Children.Add(CriarCabecalhoSecao("user-tie", "Oficinas", fonteIcones, fonteNegrito, corSecundaria, inverseBool));

            CollectionOficinas = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                IsPullToRefreshEnabled = false,
                ItemTemplate = new DataTemplate(CreateCertificadoCell)
            };
            CollectionOficinas.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: inverseBool));
            CollectionOficinas.ItemSelected += CollectionOficinas_ItemSelected;
            conteudo.Children.Add(CollectionOficinas);

            Content = new ScrollView { Content = conteudo };
        }

        private static StackLayout CriarCabecalhoSecao(string icone, string titulo, string fonteIcones, string fonteNegrito, Color cor, IValueConverter inverseBool)
        {
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(5)
            };
            // Hidden while IsBusy is true, so each header appears together with the content below
            // it.
            stack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: inverseBool));

            stack.Children.Add(new Label
            {
                Text = icone,
                FontSize = 30,
                FontFamily = fonteIcones,
                TextColor = cor
            });

            stack.Children.Add(new Label
            {
                Text = titulo,
                FontFamily = fonteNegrito,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = cor,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });

            return stack;
        }

        private static StackLayout CriarBotaoOperacao(string icone, string legenda, Thickness margem, string fonteIcones, Color corFundo, EventHandler<EventArgs> aoClicar)
        {
            var botao = new FlexButton
            {
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 40,
                HeightRequest = 40,
                CornerRadius = 20,
                Padding = new Thickness(0),
                Text = icone,
                FontSize = 20,
                FontFamily = fonteIcones,
                ForegroundColor = Color.White,
                BackgroundColor = corFundo
            };
            // The handler passed in, such as VisualizarCertificado_Clicked for the eye button,
            // receives the clicks.
            botao.Clicked += aoClicar;

            var stack = new StackLayout { Margin = margem };
            stack.Children.Add(botao);
            stack.Children.Add(new Label
            {
                Text = legenda,
                FontSize = 10,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            });

            return stack;
        }

        private static T Recurso<T>(string chave)
        {
            // A missing key or a value of another type makes this indexer or cast throw.
            return (T)Application.Current.Resources[chave];
        }
    }
}
