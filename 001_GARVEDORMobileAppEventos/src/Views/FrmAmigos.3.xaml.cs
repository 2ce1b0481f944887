/*
 * Builds in code the DataTemplate for each friend row: a one-row grid with a round photo on the
 * left and, beside it, a name label stacked above a "Remover" button. Every control takes its
 * value by binding to the row's item, so the item must expose urlFotoParticipante, dsNome and
 * CmdRemoveAmigo. The button passes the whole item to its command.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlFilePath("Views\\Feed\\FrmAmigos.xaml")]
    public partial class FrmAmigos : ContentPage
    {
        #region ::Templates::
        private DataTemplate CriarTemplateAmigo()
        {
            // The lambda runs once for each cell created, so every row gets its own controls; one
            // view instance cannot sit in two rows at once.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(0, 15, 0, 15)
                };
                grid.RowDefinitions.Add(new RowDefinition());
                // Both columns are Auto, so they size to content: the photo column is 70 wide plus
                // its 5 left margin, and the stack column takes what its label and button need.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var foto = new CircleImage
                {
                    Aspect = Aspect.AspectFill,
                    BorderThickness = 1f,
                    BorderColor = Color.LightCoral,
                    HeightRequest = 70,
                    WidthRequest = 70,
                    Margin = new Thickness(5, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // Binding paths are strings resolved at runtime, so renaming the property on the
                // item silently leaves the image empty.
                foto.SetBinding(Image.SourceProperty, "urlFotoParticipante");
                Grid.SetRow(foto, 0);
                Grid.SetColumn(foto, 0);
                grid.Children.Add(foto);

                var stack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(stack, 0);
                Grid.SetColumn(stack, 1);

                var nome = new Label
                {
                    FontSize = 15,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(3, 0, 0, 0)
                };
                nome.SetBinding(Label.TextProperty, "dsNome");
                stack.Children.Add(nome);

                var remover = new Button
                {
                    Text = "Remover",
                    FontSize = 12,
                    ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Left, 0),
                    CornerRadius = 10,
                    BorderColor = Color.LightCoral,
                    BorderWidth = 1,
                    BackgroundColor = Color.White,
                    TextColor = Color.Gray,
                    Padding = new Thickness(5, 5, 10, 5),
                    Margin = new Thickness(0, 0, 5, 0),
                    HeightRequest = 25,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.End
                };
                // The command is resolved on the row's item, the cell's binding context, not on
                // the page.
                remover.SetBinding(Button.CommandProperty, "CmdRemoveAmigo");
                // The path "." binds to the binding context itself, so the command receives the
                // friend item of this row.
                remover.SetBinding(Button.CommandParameterProperty, ".");
                stack.Children.Add(remover);

                grid.Children.Add(stack);

                return new ViewCell { View = grid };
            });
        }
        #endregion
    }
}
