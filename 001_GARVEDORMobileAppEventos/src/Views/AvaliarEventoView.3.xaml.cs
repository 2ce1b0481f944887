/*
 * Builds the data template for one question on the event rating page: a bold label bound to
 * dsPergunta, a centred horizontal row of answer options bound to lstRespostas and drawn by
 * CriarTemplateOpcaoResposta, then a thin grey divider.
 */
using GARVEDOR.MobileApp.Eventos.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views{
    public partial class AvaliarEventoView : ContentPage{
        private DataTemplate CriarTemplatePergunta()
        {
            // The factory runs each time the template creates content, so every question item gets
            // its own new set of controls.
            return new DataTemplate(() =>
            {
                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(10)
                };

                var lblPergunta = new Label
                {
                    FontSize = 12,
                    FontFamily = (string)ObterRecurso("OpenSansBoldFont"),
                    TextColor = (Color)ObterRecurso("ColorPrimary"),
                    Margin = new Thickness(0, 0, 0, 5)
                };
                lblPergunta.SetBinding(Label.TextProperty, "dsPergunta");
                stack.Children.Add(lblPergunta);

                var repeaterRespostas = new RepeaterView();
                repeaterRespostas.SetBinding(RepeaterView.ItemsSourceProperty, "lstRespostas");
                // Options sit in one horizontal row, 15 units apart, centred across the available
                // width.
                repeaterRespostas.SetValue(StackLayout.SpacingProperty, 15d);
                repeaterRespostas.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                repeaterRespostas.SetValue(View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
                repeaterRespostas.SetValue(RepeaterView.ItemTemplateProperty, CriarTemplateOpcaoResposta());
                stack.Children.Add(repeaterRespostas);

                var separador = new BoxView
                {
                    HeightRequest = 2,
                    Color = Color.FromRgb(236, 236, 236),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The divider is added last so it sits below the answers, separating this question
                // from the next one.
                stack.Children.Add(separador);

                return stack;
            });
        }
    }
}
