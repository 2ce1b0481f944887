/*
 * Builds the item templates for a rating page in code. One template stacks a tappable star above a
 * tappable answer text, and the other places a switch beside an event name. Fonts and colors come
 * from ObterRecurso, which checks the page's resources before the application's. A DataTemplate
 * runs its factory each time an item is realized, so every item gets its own controls and looks up
 * those resources again.
 */
using Newtonsoft.Json;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.CompilerServices;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    public partial class AvaliarEventoView : ContentPage
    {
        /// <summary>
        /// Tapping either the star or the answer text runs the same bound CmdAvaliarPergunta, so
        /// both areas act as one target for rating that option.
        /// </summary>
        private DataTemplate CriarTemplateOpcaoResposta()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout();

                var estrela = new Label
                {
                    Text = "star",
                    TextColor = Color.FromRgb(255, 150, 8),
                    FontSize = 20d,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // The text is always the literal "star", so what appears depends on the font bound
                // from FontAvaliacao; that is why the font is bound instead of the text.
                estrela.SetBinding(Label.FontFamilyProperty, "FontAvaliacao");
                Grid.SetRow(estrela, 0);
                Grid.SetColumn(estrela, 0);

                var toqueEstrela = new TapGestureRecognizer();
                toqueEstrela.SetBinding(TapGestureRecognizer.CommandProperty, "CmdAvaliarPergunta");
                // The "." path binds the whole data item, so the command receives the tapped
                // option itself rather than one of its fields.
                toqueEstrela.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                estrela.GestureRecognizers.Add(toqueEstrela);
                layout.Children.Add(estrela);

                var resposta = new Label
                {
                    FontFamily = (string)ObterRecurso("OpenSansRegularFont"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                resposta.SetBinding(Label.TextProperty, "dsResposta");
                Grid.SetRow(resposta, 1);
                Grid.SetColumn(resposta, 0);

                var toqueResposta = new TapGestureRecognizer();
                toqueResposta.SetBinding(TapGestureRecognizer.CommandProperty, "CmdAvaliarPergunta");
                toqueResposta.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                resposta.GestureRecognizers.Add(toqueResposta);
                layout.Children.Add(resposta);

                return layout;
            });
        }

        private DataTemplate CriarTemplateEventoInteresse()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(10d)
                };

                var interesse = new Switch();
                // A Switch's IsToggled binds two-way by default, so toggling it writes
                // flTemInteresse back onto the item.
                interesse.SetBinding(Switch.IsToggledProperty, "flTemInteresse");
                layout.Children.Add(interesse);

                var evento = new Label
                {
                    FontSize = 12d,
                    FontFamily = (string)ObterRecurso("OpenSansBoldFont"),
                    TextColor = (Color)ObterRecurso("ColorPrimary"),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                evento.SetBinding(Label.TextProperty, "nmEvento");
                layout.Children.Add(evento);

                return layout;
            });
        }

        /// <summary>
        /// Keys defined on the page take precedence over application-wide ones with the same name.
        /// A key found in neither place throws KeyNotFoundException, which surfaces when an item is
        /// built from a template. A value of the wrong type fails at the caller's cast.
        /// </summary>
        private object ObterRecurso(string chave)
        {
            object valor;
            if (Resources != null && Resources.TryGetValue(chave, out valor))
                return valor;
            if (Xamarin.Forms.Application.Current != null && Xamarin.Forms.Application.Current.Resources.TryGetValue(chave, out valor))
                return valor;
            throw new KeyNotFoundException(chave);
        }
    }
}
