/*
 * Builds a vertical layout that shows a bound module name above a horizontal "Ativo:" caption and
 * a bound active-flag value. Fonts and colors come from FindStaticResource, which looks in the
 * page's resources first and then in the application's.
 */
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Views.Consultor
{
    public partial class AgendarContatoView : ContentPage
    {
        private StackLayout Template()
        {
            StackLayout root = new StackLayout { Orientation = StackOrientation.Vertical, Padding = new Thickness(10) };

            Label moduloLabel = new Label { };
            // The path resolves against the BindingContext this layout inherits from its parent,
            // so it only shows text once that context is set.
            moduloLabel.SetBinding(Label.TextProperty, new Binding() { Path = "nmModulo" });
            moduloLabel.FontSize = 15;
            // The cast throws if the resource found isn't a string.
            moduloLabel.FontFamily = (string)FindStaticResource("OpenSansRegularFont");
            root.Children.Add(moduloLabel);

            StackLayout ativoLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

            Label ativoTitleLabel = new Label { Text = "Ativo:" };
            ativoTitleLabel.TextColor = (Color)FindStaticResource("ColorSecondary");
            ativoTitleLabel.FontSize = 15;
            ativoTitleLabel.FontFamily = (string)FindStaticResource("OpenSansRegularFont");
            ativoLayout.Children.Add(ativoTitleLabel);

            Label ativoLabel = new Label { };
            ativoLabel.SetBinding(Label.TextProperty, new Binding() { Path = "flAtivo" });
            ativoLabel.FontSize = 15;
            ativoLabel.FontFamily = (string)FindStaticResource("OpenSansRegularFont");
            ativoLayout.Children.Add(ativoLabel);

            root.Children.Add(ativoLayout);
            return root;
        }

        private object FindStaticResource(string key)
        {
            // A key defined on the page overrides the same key in application resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
