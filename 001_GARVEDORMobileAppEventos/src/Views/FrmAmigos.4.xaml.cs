/*
 * Builds in code the list cell for one pending friend request. A grid holds a round photo on the
 * left and, on the right, a column with the name and a row of "Aceitar" and "Rejeitar" buttons.
 * Every value and command is bound by path against the cell's binding context, so the cell shows
 * data only once an item is assigned to it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using GARVEDOR.MobileApp.Eventos.ViewModels.Feed;
using GARVEDOR.MobileApp.Eventos.Services;
using System.Timers;
using ImageCircle.Forms.Plugin.Abstractions;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    public partial class FrmAmigos : ContentPage
    {
        /// <summary>
        /// Each call creates a fresh cell with its own controls, so one cell is never shared
        /// between rows.
        /// </summary>
        private ViewCell CriarCelulaSolicitacao()
        {
            var grid = new Grid
            {
                Margin = new Thickness(0, 15, 0, 15)
            };
            // One row and two Auto columns: each column is only as wide as its content, the photo
            // first and the text and buttons second.
            grid.RowDefinitions.Add(new RowDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var foto = new CircleImage
            {
                Aspect = Aspect.AspectFill,
                BorderThickness = 1,
                BorderColor = Color.LightCoral,
                HeightRequest = 70,
                WidthRequest = 70,
                Margin = new Thickness(5, 0, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The path is read from the item bound to the cell, and a URL string there is
            // converted to an image source.
            foto.SetBinding(Image.SourceProperty, "urlFotoParticipante");
            Grid.SetRow(foto, 0);
            Grid.SetColumn(foto, 0);
            grid.Children.Add(foto);

            var conteudo = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The stack's grid position is set here, but it is added to the grid only after its
            // buttons are built.
            Grid.SetRow(conteudo, 0);
            Grid.SetColumn(conteudo, 1);

            var nome = new Label
            {
                FontSize = 15,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(3, 0, 0, 0)
            };
            nome.SetBinding(Label.TextProperty, "dsNome");
            conteudo.Children.Add(nome);

            var botoes = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            var btnAceitar = new Button
            {
                Text = "Aceitar",
                ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Left, 0),
                FontSize = 12,
                BorderRadius = 10,
                BorderColor = Color.LightGreen,
                BorderWidth = 1,
                BackgroundColor = Color.White,
                TextColor = Color.Gray,
                Padding = new Thickness(5, 5, 10, 5),
                Margin = new Thickness(0, 0, 5, 0),
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End
            };
            // The command is looked up on the bound item itself, not on the page.
            btnAceitar.SetBinding(Button.CommandProperty, "CmdAceitaAmigo");
            // The "." path passes the whole bound item as the parameter, so the command knows
            // which request was answered.
            btnAceitar.SetBinding(Button.CommandParameterProperty, ".");
            botoes.Children.Add(btnAceitar);

            var btnRejeitar = new Button
            {
                Text = "Rejeitar",
                ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Left, 0),
                FontSize = 12,
                BorderRadius = 10,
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
            // Same setup as the accept button, except for the border color and the command name.
            btnRejeitar.SetBinding(Button.CommandProperty, "CmdRejeitaAmigo");
            btnRejeitar.SetBinding(Button.CommandParameterProperty, ".");
            botoes.Children.Add(btnRejeitar);

            conteudo.Children.Add(botoes);
            grid.Children.Add(conteudo);

            // The grid becomes the cell's whole view.
            return new ViewCell { View = grid };
        }
    }
}
