// Stand-in for the Flex package (not served here): FlexButton, a button with an icon or text,
// a click event and a click command. The host stand-in taps it through SendClicked.
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Flex.Controls
{
    /// <summary>
    /// Only holds these properties and draws no content, unlike Flex, which lays out the icon or
    /// text itself; here a tap reaches the button only through SendClicked, which raises Clicked
    /// and then runs ClickedCommand.
    /// </summary>
    public class FlexButton : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(FlexButton));

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(FlexButton), 14d);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(FlexButton));

        public static readonly BindableProperty ForegroundColorProperty =
            BindableProperty.Create(nameof(ForegroundColor), typeof(Color), typeof(FlexButton), Color.White);

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(FlexButton), 0);

        public static readonly BindableProperty ClickedCommandProperty =
            BindableProperty.Create(nameof(ClickedCommand), typeof(ICommand), typeof(FlexButton));

        public static readonly BindableProperty ClickedCommandParameterProperty =
            BindableProperty.Create(nameof(ClickedCommandParameter), typeof(object), typeof(FlexButton));

        public event EventHandler<EventArgs> Clicked;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public Color ForegroundColor
        {
            get => (Color)GetValue(ForegroundColorProperty);
            set => SetValue(ForegroundColorProperty, value);
        }

        public int CornerRadius
        {
            get => (int)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public ICommand ClickedCommand
        {
            get => (ICommand)GetValue(ClickedCommandProperty);
            set => SetValue(ClickedCommandProperty, value);
        }

        public object ClickedCommandParameter
        {
            get => GetValue(ClickedCommandParameterProperty);
            set => SetValue(ClickedCommandParameterProperty, value);
        }

        /// <summary>What a finger lifted over the button does: the event, then the command.</summary>
        public void SendClicked()
        {
            if (!IsEnabled)
                return;
            Clicked?.Invoke(this, EventArgs.Empty);
            if (ClickedCommand?.CanExecute(ClickedCommandParameter) == true)
                ClickedCommand.Execute(ClickedCommandParameter);
        }
    }
}
