/*
 * Builds, in code, the view for one question: its text, a horizontal row of its answers and a grey
 * separator. The bindings name properties only, so they resolve against the question object set as
 * the view's binding context.
 */
using GARVEDOR.MobileApp.Eventos.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    public partial class AvaliarEventoView : ContentPage
    {
        public AvaliarEventoView()
        {
            // Loads the XAML-defined layout, which must happen before any named XAML element is
            // used.
            InitializeComponent();
        }

        private View CreatePerguntaView()
        {
            var stkPergunta = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10)
            };

            var lblPergunta = new Label
            {
                FontSize = 12,
                Margin = new Thickness(0, 0, 0, 5)
            };
            lblPergunta.SetBinding(Label.TextProperty, "dsPergunta");
            // Dynamic resources are looked up at runtime and follow later changes to those keys.
            lblPergunta.SetDynamicResource(Label.FontFamilyProperty, "OpenSansBoldFont");
            lblPergunta.SetDynamicResource(Label.TextColorProperty, "ColorPrimary");
            stkPergunta.Children.Add(lblPergunta);

            var rptRespostas = new RepeaterView
            {
                Spacing = 15,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // Each item in lstRespostas becomes one child, side by side, 15 units apart.
            rptRespostas.SetBinding(RepeaterView.ItemsSourceProperty, "lstRespostas");
            // The template builds a fresh view per answer, so answers share no view instance.
            rptRespostas.SetValue(RepeaterView.ItemTemplateProperty, CreateRespostaTemplate());
            stkPergunta.Children.Add(rptRespostas);

            var boxSeparador = new BoxView
            {
                HeightRequest = 2,
                Color = Color.FromRgb(236, 236, 236),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            stkPergunta.Children.Add(boxSeparador);

            // The order of Children sets the vertical order: text, answers, separator.
            return stkPergunta;
        }
    }
}
