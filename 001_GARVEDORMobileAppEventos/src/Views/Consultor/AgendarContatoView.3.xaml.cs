/*
 * Builds a page item template that shows each item as text in a padded label, looking up the
 * label's font by key in page resources, then application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views.Consultor
{
    public partial class AgendarContatoView : ContentPage
    {
        public AgendarContatoView()
        {
            InitializeComponent();
        }

        private DataTemplate CriarTemplateModulo()
        {
            // The factory runs for each item the template renders, so every item gets its own
            // layout and label.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(10)
                };

                var label = new Label
                {
                    FontSize = 14,
                    FontFamily = (string)BuscarRecurso("OpenSansRegularFont")
                };
                // The "." path binds to the item itself.
                label.SetBinding(Label.TextProperty, ".");

                layout.Children.Add(label);
                return layout;
            });
        }

        private object BuscarRecurso(string chave)
        {
            // Page resources win over an application entry with the same key.
            if (Resources != null && Resources.TryGetValue(chave, out var valor))
                return valor;

            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(chave, out valor))
                return valor;

            // With no match, the template's label gets a null font family.
            return null;
        }
    }
}
