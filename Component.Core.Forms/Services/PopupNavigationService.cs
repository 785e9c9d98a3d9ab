/*
 * Resolves views by path from the view repository, optionally gives them a binding context, wraps
 * any view that is not a PopupPage in one, and pushes it on the app-wide PopupNavigation stack.
 * Removing pops either the top popup or all of them.
 */
using System.Threading.Tasks;
using Component.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Component.Core.Forms.Services
{
    /// <summary>
    /// Shows registered views on the one popup stack of the app. A view that is not a popup page
    /// is shown inside one.
    /// </summary>
    public class PopupNavigationService : IPopupNavigationService
    {
        private readonly IViewRepository _viewRepository;

        public PopupNavigationService(IViewRepository viewRepository)
        {
            _viewRepository = viewRepository;
        }

        public async Task ShowPopupAsync(string path, object bindingContext = null, bool animate = true)
        {
            var view = await _viewRepository.Retrieve<VisualElement>(path);
            // A null binding context leaves the context the view already had in place.
            if (bindingContext != null)
            {
                view.BindingContext = bindingContext;
            }
            // A view that is neither a PopupPage nor a View fails this cast with an
            // InvalidCastException.
            var page = view as PopupPage ?? new PopupPage { Content = (View)view };
            await PopupNavigation.Instance.PushAsync(page, animate);
        }

        public async Task RemovePopupAsync(bool animate = true)
        {
            // The count check makes removing with no popup shown do nothing.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(animate);
            }
        }

        public Task RemoveAllPopupAsync(bool animate = true)
        {
            return PopupNavigation.Instance.PopAllAsync(animate);
        }
    }
}
