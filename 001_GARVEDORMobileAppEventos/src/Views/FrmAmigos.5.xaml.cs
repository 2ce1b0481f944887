/*
 * Builds in code one list cell for a friend entry: a round photo on the left, and to its right a
 * name above a "Cancelar" button. The photo, the name and the button's command are all filled
 * through data bindings against the cell's binding context. The template therefore holds no data
 * of its own, and each returned cell shows whatever item it is later bound to.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    public partial class FrmAmigos : ContentPage
    {
        private sealed partial class ah
        {
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    Margin = new Thickness(0, 15, 0, 15)
                };
                grid.RowDefinitions.Add(new RowDefinition());
                // Both columns are auto width, so the photo column takes the image's requested 70
                // units plus its 5-unit left margin, and the text column shrinks to its widest
                // child.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var foto = new CircleImage
                {
                    Aspect = Aspect.AspectFill,
                    BorderThickness = 1f,
                    BorderColor = Color.LightCoral,
                    HeightRequest = 70d,
                    WidthRequest = 70d,
                    Margin = new Thickness(5, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                foto.SetBinding(Image.SourceProperty, "urlFotoParticipante");
                Grid.SetRow(foto, 0);
                Grid.SetColumn(foto, 0);
                grid.Children.Add(foto);

                var stack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // Row and column are attached properties, so they can be set before the stack
                // joins the grid; it is added only after its children are in.
                Grid.SetRow(stack, 0);
                Grid.SetColumn(stack, 1);

                var nome = new Label
                {
                    FontSize = 15d,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(3, 0, 0, 0)
                };
                nome.SetBinding(Label.TextProperty, "dsNome");
                stack.Children.Add(nome);

                var cancelar = new Button
                {
                    Text = "Cancelar",
                    ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Left, 0),
                    FontSize = 12d,
                    BorderRadius = 10,
                    BorderColor = Color.LightCoral,
                    BorderWidth = 1d,
                    BackgroundColor = Color.White,
                    TextColor = Color.Gray,
                    Padding = new Thickness(5, 5, 10, 5),
                    Margin = new Thickness(0, 0, 5, 0),
                    HeightRequest = 25d,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.End
                };
                // The command is resolved on the bound item itself, not on the page, and the "."
                // path passes that whole item as the parameter, so the command receives the entry
                // whose button was tapped.
                cancelar.SetBinding(Button.CommandProperty, "CmdCancelaAmigo");
                cancelar.SetBinding(Button.CommandParameterProperty, ".");
                stack.Children.Add(cancelar);

                grid.Children.Add(stack);

                // The grid is wrapped in a ViewCell, the cell type that hosts an arbitrary view.
                var cell = new ViewCell
                {
                    View = grid
                };
                return cell;
            }
        }
    }
}
