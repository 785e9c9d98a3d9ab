/*
 * Swaps a tab's view into this control whenever the bindable TabContent changes. The
 * property-changed callback starts an async void load that looks up the view path for the selected
 * tab. It reuses the view from the home view-model helper's cache, or retrieves it from the view
 * repository and caches it. It then hands the view's binding context to the TabContent as its
 * current view model and awaits that view model's OnNavigatedTo.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.Contracts;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.RemoteControl.Constants;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Helpers.Tab;
using SELLATIX.Apps.Component.RemoteControl.Models;
using Xamarin.Forms;
using Tab = SELLATIX.Apps.Component.RemoteControl.Enums.Tab;

namespace SELLATIX.Apps.Component.RemoteControl.Forms.Views.CustomControls
{
    /// <summary>
    /// Shows the view of the home screen's selected tab. Each tab's view is built once and kept in
    /// the helper's cache; its view model becomes the tab content's current view model and is told
    /// that it is shown.
    /// </summary>
    public class TabContentView : ContentView
    {
        /// <summary>
        /// The callback fires only when the property value changes. ShowAsync is started without
        /// being awaited.
        /// </summary>
        public static readonly BindableProperty TabContentProperty = BindableProperty.Create(nameof(TabContent), typeof(TabContent), typeof(TabContentView),
            propertyChanged: (bindable, oldValue, newValue) => ((TabContentView)bindable).ShowAsync((TabContent)newValue));

        /// <summary>
        /// Only these six tabs have a view path. Any other Tab value makes the indexer throw
        /// KeyNotFoundException, which the catch below logs.
        /// </summary>
        private static readonly Dictionary<Tab, string> ViewPaths = new Dictionary<Tab, string>
        {
            { Tab.Volume, ViewPathConstants.VolumeViewPath },
            { Tab.CrosBiCros, ViewPathConstants.CrosBiCrosViewPath },
            { Tab.Tinnitus, ViewPathConstants.TinnitusViewPath },
            { Tab.SoundBalance, ViewPathConstants.SoundBalanceViewPath },
            { Tab.Streaming, ViewPathConstants.StreamingViewPath },
            { Tab.DirectionalHearing, ViewPathConstants.DirectionalHearingViewPath },
        };

        public TabContent TabContent
        {
            get => (TabContent)GetValue(TabContentProperty);
            set => SetValue(TabContentProperty, value);
        }

        private async void ShowAsync(TabContent tabContent)
        {
            // A null TabContent leaves the current content in place.
            if (tabContent == null)
            {
                return;
            }

            try
            {
                var path = ViewPaths[tabContent.SelectedTab];
                var cachedViews = Startup.ServiceProvider.GetRequiredService<IHomeViewModelHelper>().CachedViewList;
                // The cache belongs to the helper, not to this control. A view is retrieved only
                // the first time its path is missing from the cache, and reused after that.
                if (!cachedViews.TryGetValue(path, out var view))
                {
                    view = await Startup.ServiceProvider.GetRequiredService<IViewRepository>().Retrieve<View>(path);
                    cachedViews[path] = view;
                }

                Content = (View)view;
                // Every tab view's binding context must be a TabViewModel; any other type throws
                // InvalidCastException into the catch.
                tabContent.CurrentViewModel = (TabViewModel)Content.BindingContext;
                await tabContent.CurrentViewModel.OnNavigatedTo();
            }
            catch (Exception exception)
            {
                // An exception leaving an async void method cannot be observed by its caller, so
                // every failure is logged here instead.
                Startup.ServiceProvider.GetRequiredService<ILogger<TabContentView>>().LogError(exception, $"Exception while showing the {tabContent.SelectedTab} tab");
            }
        }
    }
}
