/*
 * Each test starts a new App through TestApp, some on a data folder of their own, and checks the
 * rules of the app's core services. The services covered are the configuration store (persistence,
 * defaults, change events), navigation and popups, the view registry's lifetimes, command probes,
 * onboarding and sub-brand lookup. Tests that check persistence start the App twice on the same
 * folder and read in the second start what the first one wrote. Pages are inspected through
 * Screen, and service tasks are awaited through TestApp.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Component.Core.Navigation;
using Component.Core.Services;
using Host;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials.Implementation;
using Xamarin.Forms;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>
    /// The rules the jobs rest on: settings store, navigation, popups, view registry, commands,
    /// onboarding scope.
    /// </summary>
    public class CoreTests
    {
        /// <summary>
        /// Section "Test", name "Count", default 7. The tests read 7 whenever the key is unset or
        /// has been deleted.
        /// </summary>
        private static readonly ConfigurationKey<int> Count = new ConfigurationKey<int>("Test", "Count", 7);

        [Fact]
        public void SettingsPersistAcrossStartsAndReadAsDefaultWhenUnsetOrDeleted()
        {
            // The second start uses this same folder, so it reads what the first start stored.
            var dataFolder = TestApp.NewDataFolder();
            var settings = TestApp.Start(dataFolder).Get<IConfigurationService>();
            Assert.Equal(7, settings.GetConfiguration(Count).Result);
            // Reading gave the default 7, yet the key is not reported as present, so a default is
            // never written to the store.
            Assert.False(settings.ContainsConfiguration(Count).Result);
            settings.SetConfiguration(Count, 3);

            settings = TestApp.Start(dataFolder).Get<IConfigurationService>();
            // This key is newly built and has no default of its own, yet it finds the 3. Keys
            // therefore match by section and name, not by instance.
            Assert.Equal(3, settings.GetConfiguration(new ConfigurationKey<int>("Test", "Count")).Result);
            // The stored 3 reads as "3" through a string key, so a value is converted to the key's
            // type when it is read.
            Assert.Equal("3", settings.GetConfiguration(new ConfigurationKey<string>("Test", "Count")).Result);
            settings.DeleteConfiguration(Count);
            Assert.Equal(7, settings.GetConfiguration(Count).Result);
        }

        [Fact]
        public void SettingsChangeIsRaisedOnlyForARealChangeAndCarriesOnlyItsKey()
        {
            var settings = TestApp.Start().Get<IConfigurationService>();
            var changes = new List<ConfigurationChangedEventArgs>();
            settings.ConfigurationChanged += (sender, args) => changes.Add(args);

            // The second Set with the same 4 raises nothing, so only two events arrive: the first
            // Set and the delete.
            settings.SetConfiguration(Count, 4);
            settings.SetConfiguration(Count, 4);
            settings.DeleteConfiguration(Count);

            Assert.Equal(2, changes.Count);
            Assert.True(changes[0].TryGetValue(Count, out var value));
            Assert.Equal(4, value);
            // An event carries only the key that changed, so any other key is not found in it,
            // even one in the same section.
            Assert.False(changes[0].TryGetValue(new ConfigurationKey<int>("Test", "Other"), out _));
            Assert.True(changes[1].TryGetValue(Count, out var deleted));
            // The delete event reports the key's default, 7, as the new value.
            Assert.Equal(7, deleted);
        }

        [Fact]
        public void NavigationPushesWithParametersGoesBackAndReplacesTheRoot()
        {
            var app = TestApp.Start();
            // The debug page is the base of the stack, which lets GoBackAsync have somewhere to
            // return to.
            app.ShowDebugPage();
            var views = app.Get<IViewRepository>();
            views.Register<AwareView>("/test/aware");
            var navigation = app.Get<INavigationService>();
            var parameters = new NavigationParameters();
            parameters.Add("answer", 42);

            // The parameters reach the view through INavigatedAware.OnNavigatedTo, so Received
            // becomes 42.
            TestApp.Run(navigation.NavigateAsync("/test/aware", parameters));
            var view = (AwareView)((ContentPage)Screen.CurrentPage).Content;
            Assert.Equal(42, view.Received);
            Assert.True(parameters.TryGetValue<int>("answer", out _));
            // A typed lookup with the wrong type fails instead of converting, unlike the
            // configuration store at 469.
            Assert.False(parameters.TryGetValue<string>("answer", out _));

            TestApp.Run(navigation.GoBackAsync());
            Assert.StartsWith("== Page: Debug Page", Screen.Render());

            // The root is replaced, and the stack then holds only this view.
            TestApp.Run(navigation.SetRootView("/test/aware", null, true));
            TestApp.Run(navigation.GoBackAsync());
            // Going back from the root leaves the stack at depth 1 and the same page shown.
            Assert.Equal(1, ((NavigationPage)Application.Current.MainPage).StackDepth);
            // No parameters were given, so the view's TryGetValue leaves answer at 0.
            Assert.Equal(0, ((AwareView)((ContentPage)Screen.CurrentPage).Content).Received);
        }

        [Fact]
        public void PopupsShareOneStackAndKeepTheirBindingContextWhenNoneIsGiven()
        {
            var app = TestApp.Start();
            app.Get<IViewRepository>().Register<AwareView>("/test/popup");
            // The opener is a separate PopupNavigationService instance, and the closer is the
            // registered one. Both act on PopupNavigation.Instance, so one closes what the other
            // opened.
            var opener = new Component.Core.Forms.Services.PopupNavigationService(app.Get<IViewRepository>());
            var closer = app.Get<IPopupNavigationService>();

            TestApp.Run(opener.ShowPopupAsync("/test/popup", "context"));
            Assert.Equal("context", PopupNavigation.Instance.PopupStack.Single().Content.BindingContext);
            TestApp.Run(closer.RemovePopupAsync());
            // The second remove runs on an already empty stack and must not throw.
            TestApp.Run(closer.RemovePopupAsync());
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public void ViewRepositoryFailsForAnUnknownPathAndUsesTheRegisteredLifetime()
        {
            var views = TestApp.Start().Get<IViewRepository>();

            // Assert.Throws matches the exact type, and Task.Result would wrap a faulted task's
            // error in AggregateException. The KeyNotFoundException must therefore come from
            // Retrieve itself, before any task is returned.
            Assert.Throws<KeyNotFoundException>(() => views.Retrieve<View>("/nowhere").Result);
            // The welcome page is the same instance on each retrieval, while the debug log page is
            // new each time.
            Assert.Same(views.Retrieve<Page>("/onboarding/welcome").Result, views.Retrieve<Page>("/onboarding/welcome").Result);
            Assert.NotSame(views.Retrieve<Page>("/debug/log").Result, views.Retrieve<Page>("/debug/log").Result);
        }

        [Fact]
        public void CommandsRunOnlyWhenTheirProbeAllows()
        {
            var runs = 0;
            // The probe allows only positive values. Execute(0) is skipped and Execute(2) adds 2,
            // so runs ends at 2.
            var command = new Component.Command.Command<int>(value => runs += value, value => value > 0);
            command.Execute(0);
            command.Execute((object)2);
            Assert.Equal(2, runs);
            // A parameter that is not an int fails with InvalidCastException instead of being
            // skipped by the probe.
            Assert.Throws<InvalidCastException>(() => command.Execute("text"));

            var asyncCommand = new Component.Command.AsyncCommand(_ => Task.Delay(Timeout.Infinite), _ => false);
            // The probe refuses, so the never-ending delay is never started and the returned task
            // is already complete.
            Assert.True(asyncCommand.ExecuteAsync(null).IsCompleted);
        }

        [Fact]
        public void OnboardingCompleteScopeShowsPagesAlreadyShown()
        {
            var dataFolder = TestApp.NewDataFolder();
            // The first start on a new folder shows the onboarding popups, and they are closed
            // here so the second start begins clean.
            TestApp.Start(dataFolder, beforeStart: Register);
            TestApp.Run(PopupNavigation.Instance.PopAllAsync());

            var app = TestApp.Start(dataFolder, beforeStart: Register);
            // Wellbeing, active since the pair connected, shows its new page once.
            TestApp.Run(PopupNavigation.Instance.PopAllAsync());
            Assert.DoesNotContain("== Popup", Screen.Render());
            TestApp.Run(app.Get<IOnboardingService>().Show(OnboardingScope.Complete));
            // The Complete scope shows the onboarding pages again, even though each has already
            // been shown.
            Assert.Contains("== Popup: FeaturePageShell", Screen.Render());

            // Runs through beforeStart, so the page and its onboarding entry exist before the App
            // starts and checks onboarding.
            void Register(DRALADEX.App started)
            {
                started.Get<IViewRepository>().Register<AwareView>("/test/feature");
                started.Get<IOnboardingService>().RegisterOnboardingPages("Test", "/test/feature");
            }
        }

        [Fact]
        public void SubBrandsAreTheAppsBrandsAndTheDefaultIsTheActiveOne()
        {
            var subBrands = TestApp.Start(packageName: "com.co.app").Get<DRALADEX.Branding.Services.ISubBrandService>();

            // For this package name, the supported brand display ids are 24 and 1002.
            Assert.Equal(new[] { 24, 1002 }, subBrands.GetSupportedBrands().Select(brand => brand.DisplayId).OrderBy(id => id));
            Assert.Equal(1002, subBrands.GetDefaultBrand().DisplayId);
        }

        /// <summary>
        /// Records the "answer" parameter it is navigated with. When that parameter is missing,
        /// TryGetValue leaves the value at 0.
        /// </summary>
        private class AwareView : ContentView, INavigatedAware
        {
            public int Received { get; private set; }

            public void OnNavigatedTo(INavigationParameters parameters)
            {
                parameters.TryGetValue("answer", out int answer);
                Received = answer;
            }
        }
    }
}
