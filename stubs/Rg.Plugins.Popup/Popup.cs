// Stand-in for the Rg.Plugins.Popup package (not served here): a popup page, its animation
// settings and a real popup stack, with only the members the app uses. The host stand-in shows
// the top of PopupNavigation.Instance.PopupStack above the current page.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }
}

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>Animation settings only: nothing is drawn here.</summary>
    public class ScaleAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; } = 0.8;
        public double ScaleOut { get; set; } = 0.8;
        public uint DurationIn { get; set; } = 200;
        public Easing EasingIn { get; set; } = Easing.SinOut;
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        public object Animation { get; set; }

        /// <summary>By default the back button closes the popup; a popup returns true to stay.</summary>
        protected override bool OnBackButtonPressed() => false;
    }
}

namespace Rg.Plugins.Popup.Services
{
    /// <summary>
    /// As on a phone, only the popup itself appears and disappears: the page or popup under it
    /// stays as it is.
    /// </summary>
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> pilha = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => pilha.AsReadOnly();

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (pilha.Contains(page))
                throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
            page.Parent = Application.Current;
            pilha.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (pilha.Count == 0)
                throw new IndexOutOfRangeException("No Page in PopupStack");
            var page = pilha[pilha.Count - 1];
            pilha.RemoveAt(pilha.Count - 1);
            page.SendDisappearing();
            page.Parent = null;
            return Task.CompletedTask;
        }
    }
}
