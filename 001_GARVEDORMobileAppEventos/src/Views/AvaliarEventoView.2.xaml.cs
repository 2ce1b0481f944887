/*
 * Builds the item template for answer choices on the event-rating page: each item becomes a
 * vertical stack with a star glyph above the answer text, and tapping either runs the item's
 * CmdAvaliarPergunta command. FindResource supplies named resources, trying page resources before
 * application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    public partial class AvaliarEventoView : ContentPage
    {
        private DataTemplate CreateRespostaTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout();

                var estrela = new Label
                {
                    Text = "star"
                };
                // The star's font is bound per item, so each item's FontAvaliacao value decides
                // how the glyph renders.
                estrela.SetBinding(Label.FontFamilyProperty, "FontAvaliacao");
                estrela.TextColor = Color.FromRgb(255, 150, 8);
                estrela.FontSize = 20;
                estrela.HorizontalOptions = LayoutOptions.CenterAndExpand;
                Grid.SetRow(estrela, 0);
                Grid.SetColumn(estrela, 0);

                var tapEstrela = new TapGestureRecognizer();
                tapEstrela.SetBinding(TapGestureRecognizer.CommandProperty, "CmdAvaliarPergunta");
                // The "." path passes the whole bound item as the parameter, so the command knows
                // which answer was tapped.
                tapEstrela.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                estrela.GestureRecognizers.Add(tapEstrela);
                layout.Children.Add(estrela);

                var resposta = new Label();
                resposta.SetBinding(Label.TextProperty, "dsResposta");
                // If the key is found nowhere, this yields null.
                resposta.FontFamily = FindResource("OpenSansRegularFont") as string;
                resposta.HorizontalOptions = LayoutOptions.CenterAndExpand;
                Grid.SetRow(resposta, 1);
                Grid.SetColumn(resposta, 0);

                var tapResposta = new TapGestureRecognizer();
                tapResposta.SetBinding(TapGestureRecognizer.CommandProperty, "CmdAvaliarPergunta");
                tapResposta.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                resposta.GestureRecognizers.Add(tapResposta);
                layout.Children.Add(resposta);

                return layout;
            });
        }

        private object FindResource(string key)
        {
            // Page resources are checked first, so a page key overrides an application key of the
            // same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // If there is no current application, the null-conditional check skips this lookup and
            // null is returned.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}
