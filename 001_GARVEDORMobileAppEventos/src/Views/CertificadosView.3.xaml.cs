/*
 * Builds in code the template for one certificate row: a two-row grid with the workshop and
 * teacher names on top, a fixed green "available" status and two round view/download buttons
 * below, then a thin grey separator. GetResource looks up fonts, colours and the converter,
 * checking the page's own resources first and falling back to the application's. Every binding
 * resolves against the cell's binding context, so that item must supply the name fields, both
 * commands and IsBusy.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using FFImageLoading.Forms;
using Flex.Controls;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    public partial class CertificadosView : ContentPage
    {
        private T GetResource<T>(string key)
        {
            // Only if the key is missing from the page dictionary does the lookup go to
            // Application.Current.Resources, whose indexer throws on an unknown key; the cast
            // throws if the stored value is not of type T.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }

        private ViewCell CreateCertificadoCell()
        {
            // One colour is shared by the icon span and the text span so both parts of the status
            // read as one.
            var availableColor = Color.FromRgb(0x1E, 0x9E, 0x00);

            var oficinaLabel = new Label
            {
                FontFamily = GetResource<string>("OpenSansBoldFont"),
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                TextColor = GetResource<Color>("ColorTertiary")
            };
            // The path is resolved on the row's binding context, so the bound item must expose
            // nmOficina; nmProfessor below works the same way.
            oficinaLabel.SetBinding(Label.TextProperty, "nmOficina");

            var professorLabel = new Label
            {
                FontFamily = GetResource<string>("OpenSansBoldFont"),
                FontSize = 12,
                TextColor = Color.Black
            };
            professorLabel.SetBinding(Label.TextProperty, "nmProfessor");

            var titleStack = new StackLayout
            {
                Margin = new Thickness(5, 0, 5, 0),
                Spacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children = { oficinaLabel, professorLabel }
            };
            // Row 0 is the default, but setting it keeps the row assignment explicit next to
            // detailStack's row 1.
            Grid.SetRow(titleStack, 0);

            // The status is a constant two-span text and is not bound, so every row shows the same
            // "available" state.
            var formattedStatus = new FormattedString();
            formattedStatus.Spans.Add(new Span
            {
                Text = "check-square",
                FontFamily = GetResource<string>("FontAwesomeProLight"),
                FontSize = 15,
                TextColor = availableColor
            });
            formattedStatus.Spans.Add(new Span
            {
                Text = " Disponível !",
                FontSize = 14,
                TextColor = availableColor
            });

            var statusLabel = new Label
            {
                Margin = new Thickness(5, 0, 5, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FormattedText = formattedStatus
            };

            // The button's Text holds an icon name, shown in the FontAwesomeProLight family taken
            // from resources rather than as plain text.
            var viewButton = new FlexButton
            {
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 40,
                HeightRequest = 40,
                Padding = new Thickness(0),
                CornerRadius = 20,
                Text = "eye",
                FontSize = 20,
                FontFamily = GetResource<string>("FontAwesomeProLight"),
                ForegroundColor = Color.White,
                BackgroundColor = GetResource<Color>("ColorSecondary")
            };
            // The command is looked up on the row's item, not on the page, so each item must
            // expose CmdVisualizarCertificado.
            viewButton.SetBinding(FlexButton.ClickedCommandProperty, "CmdVisualizarCertificado");
            // The "." path binds to the binding context itself, so the command receives the whole
            // row item as its parameter.
            viewButton.SetBinding(FlexButton.ClickedCommandParameterProperty, ".");

            var viewStack = new StackLayout
            {
                Children =
                {
                    viewButton,
                    new Label
                    {
                        Text = "Visualizar",
                        FontSize = 10,
                        HorizontalOptions = LayoutOptions.CenterAndExpand
                    }
                }
            };

            var downloadButton = new FlexButton
            {
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 40,
                HeightRequest = 40,
                Padding = new Thickness(0),
                CornerRadius = 20,
                Text = "download",
                FontSize = 20,
                FontFamily = GetResource<string>("FontAwesomeProLight"),
                ForegroundColor = Color.White,
                BackgroundColor = GetResource<Color>("ColorSecondary")
            };
            // Same pattern as the view button: the item must expose CmdBaixarCertificado and is
            // passed as the parameter by the "." binding below.
            downloadButton.SetBinding(FlexButton.ClickedCommandProperty, "CmdBaixarCertificado");
            downloadButton.SetBinding(FlexButton.ClickedCommandParameterProperty, ".");

            var downloadStack = new StackLayout
            {
                Children =
                {
                    downloadButton,
                    new Label
                    {
                        Text = "Download",
                        FontSize = 10,
                        HorizontalOptions = LayoutOptions.CenterAndExpand
                    }
                }
            };

            // EndAndExpand pushes both buttons to the right edge, leaving statusLabel on the left
            // of detailStack.
            var actionsStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Children = { viewStack, downloadStack }
            };

            var detailStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(5, 0, 5, 0),
                Children = { statusLabel, actionsStack }
            };
            Grid.SetRow(detailStack, 1);

            // Both rows are Auto height, so the cell's height is the sum of the title and detail
            // content.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            grid.Children.Add(titleStack);
            grid.Children.Add(detailStack);

            var separator = new BoxView
            {
                HeightRequest = 1,
                Color = Color.FromRgb(0xEC, 0xEC, 0xEC),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var root = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { grid, separator }
            };
            // IsBusy is read from the row item and inverted, so the whole row is hidden while it
            // is true and shown when it is false.
            root.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsBusy", converter: GetResource<IValueConverter>("InverseBoolConverter")));

            // Each call builds a new view tree, so no views are shared between cells.
            return new ViewCell { View = root };
        }
    }
}
