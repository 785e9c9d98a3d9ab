/*
 * Resolves views by path from the view repository, wraps any view that is not a Page in a
 * ContentPage, and either pushes it on the main NavigationPage or makes it the root of a new one.
 * When the main page is not a NavigationPage, NavigateAsync falls back to SetRootView instead of
 * pushing. After each change the service sends the Disappearing and Appearing signals itself
 * through IPageController, and only then calls OnNavigatedTo. Null parameters reach the view as an
 * empty NavigationParameters.
 */
using System.Linq;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Component.Core.Navigation;
using Xamarin.Forms;

namespace Component.Core.Forms.Services
{
    /// <summary>
    /// Navigation by registered path on one navigation stack, the application's main page. A view
    /// that is not a page is shown inside one.
    /// </summary>
    public class NavigationService : INavigationService
    {
        private readonly IViewRepository _viewRepository;

        public NavigationService(IViewRepository viewRepository)
        {
            _viewRepository = viewRepository;
        }

        public Task NavigateAsync(string path)
        {
            return NavigateAsync(path, null);
        }

        public async Task NavigateAsync(string path, INavigationParameters parameters)
        {
            // With no navigation stack yet, such as on the first navigation, the page becomes the
            // root instead of being pushed.
            if (!(Application.Current.MainPage is NavigationPage navigationPage))
            {
                await SetRootView(path, parameters, true);
                return;
            }
            var view = await _viewRepository.Retrieve<VisualElement>(path);
            var page = AsPage(view);
            // Read before the push, because CurrentPage points at the new page once the push
            // completes.
            var previous = navigationPage.CurrentPage;
            await navigationPage.PushAsync(page);
            ((IPageController)previous)?.SendDisappearing();
            ((IPageController)page).SendAppearing();
            // Called only after the Appearing signal, so the page is on screen when its view model
            // gets the parameters.
            NotifyNavigatedTo(view, parameters);
        }

        public async Task GoBackAsync()
        {
            // StackDepth must be over 1, so the root page is never popped and going back from it
            // does nothing.
            if (Application.Current.MainPage is NavigationPage navigationPage && navigationPage.StackDepth > 1)
            {
                var page = await navigationPage.PopAsync();
                ((IPageController)page)?.SendDisappearing();
                ((IPageController)navigationPage.CurrentPage).SendAppearing();
            }
        }

        public async Task SetRootView(string path, INavigationParameters parameters, bool animated)
        {
            var view = await _viewRepository.Retrieve<VisualElement>(path);
            var page = AsPage(view);
            if (Application.Current.MainPage is NavigationPage oldRoot)
            {
                // NavigationStack runs from root to top, so Reverse signals the top page first and
                // the root last.
                foreach (var oldPage in oldRoot.Navigation.NavigationStack.Reverse())
                {
                    ((IPageController)oldPage).SendDisappearing();
                }
            }
            // A page that stood in an earlier stack is taken out of it first.
            (page.Parent as NavigationPage)?.Navigation.RemovePage(page);
            // Replacing MainPage drops the old stack together with its pages.
            Application.Current.MainPage = new NavigationPage(page);
            ((IPageController)page).SendAppearing();
            NotifyNavigatedTo(view, parameters);
        }

        private static Page AsPage(VisualElement view)
        {
            // A view that is neither a Page nor a View fails this cast with an
            // InvalidCastException.
            return view as Page ?? new ContentPage { Content = (View)view };
        }

        private static void NotifyNavigatedTo(VisualElement view, INavigationParameters parameters)
        {
            parameters = parameters ?? new NavigationParameters();
            (view.BindingContext as INavigatedAware)?.OnNavigatedTo(parameters);
            // A view that is its own binding context was already notified above, so the reference
            // check keeps it from getting OnNavigatedTo twice.
            if (view is INavigatedAware navigatedView && !ReferenceEquals(view, view.BindingContext))
            {
                navigatedView.OnNavigatedTo(parameters);
            }
        }
    }
}
