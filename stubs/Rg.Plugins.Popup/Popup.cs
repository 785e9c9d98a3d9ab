// Stand-in for the Rg.Plugins.Popup library, which is not served here: a popup page type and one
// popup stack that raises the navigation events. Nothing is drawn; the stack is what a screen
// would show over the main page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>
    /// A page shown over the main page.
    /// </summary>
    public class PopupPage : ContentPage
    {
        /// <summary>
        /// The phone's back button closes a popup unless the popup returns true here.
        /// </summary>
        protected override bool OnBackButtonPressed() => false;
    }
}

namespace Rg.Plugins.Popup.Events
{
    public class PopupNavigationEventArgs : EventArgs
    {
        public PopupNavigationEventArgs(PopupPage page, bool isAnimated)
        {
            Page = page;
            IsAnimated = isAnimated;
        }

        public PopupPage Page { get; }

        public bool IsAnimated { get; }
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        event EventHandler<PopupNavigationEventArgs> Pushed;

        event EventHandler<PopupNavigationEventArgs> Popped;

        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();

        private sealed class PopupNavigationImpl : IPopupNavigation
        {
            private readonly List<PopupPage> _stack = new List<PopupPage>();

            public event EventHandler<PopupNavigationEventArgs> Pushed;

            public event EventHandler<PopupNavigationEventArgs> Popped;

            public IReadOnlyList<PopupPage> PopupStack => _stack.ToList();

            public Task PushAsync(PopupPage page, bool animate = true)
            {
                if (_stack.Contains(page))
                {
                    throw new InvalidOperationException("The page has already been pushed.");
                }
                // Attached to the application, so resources and bindings resolve as on screen.
                page.Parent = Application.Current;
                _stack.Add(page);
                ((IPageController)page).SendAppearing();
                Pushed?.Invoke(this, new PopupNavigationEventArgs(page, animate));
                return Task.CompletedTask;
            }

            public Task PopAsync(bool animate = true)
            {
                if (_stack.Count == 0)
                {
                    throw new IndexOutOfRangeException("No page in the popup stack.");
                }
                Remove(_stack[_stack.Count - 1], animate);
                return Task.CompletedTask;
            }

            public Task PopAllAsync(bool animate = true)
            {
                foreach (var page in Enumerable.Reverse(_stack.ToList()))
                {
                    Remove(page, animate);
                }
                return Task.CompletedTask;
            }

            private void Remove(PopupPage page, bool animate)
            {
                _stack.Remove(page);
                ((IPageController)page).SendDisappearing();
                page.Parent = null;
                Popped?.Invoke(this, new PopupNavigationEventArgs(page, animate));
            }
        }
    }
}
