/*
 * Builds one list row per favourite-mode candidate that the banner helper returns. Each row gets a
 * localized title and description, looked up through a fixed table, and each time the page is
 * shown the stored favourite is marked as selected. Picking a row stores it as the favourite
 * through the mode service, moves the selection mark to that row, sends a tracking event with the
 * mode's name and then navigates back. The selection flags live on the row objects in Items, and
 * both the marking on arrival and the pick update these same objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using Component.Contracts;
using Component.Contracts.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Constants;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Helpers;
using SELLATIX.Apps.Component.RemoteControl.Models;

namespace SELLATIX.Apps.Component.RemoteControl.ViewModels
{
    /// <summary>
    /// The personal modes to pick the favourite from; the pick is stored and the page closes.
    /// </summary>
    internal class MyModeListViewModel : BindableBase, INavigatedAware
    {
        /// <summary>
        /// Maps each mode to its localization keys; the constructor reads it with the indexer, so a
        /// candidate mode missing here throws KeyNotFoundException while the page is being built.
        /// </summary>
        private static readonly Dictionary<TemporaryHearingInstrumentSetting, (string Title, string Description)> Texts = new Dictionary<TemporaryHearingInstrumentSetting, (string, string)>
        {
            { TemporaryHearingInstrumentSetting.Music, (LocalizationKeys.MyModeMusicTitle, LocalizationKeys.MyModeMusicDescription) },
            { TemporaryHearingInstrumentSetting.Active, (LocalizationKeys.MyModeActiveTitle, LocalizationKeys.MyModeActiveDescription) },
            { TemporaryHearingInstrumentSetting.Comfort, (LocalizationKeys.MyModeComfortTitle, LocalizationKeys.MyModeComfortDescription) },
            { TemporaryHearingInstrumentSetting.Relax, (LocalizationKeys.MyModeRelaxTitle, LocalizationKeys.MyModeRelaxDescription) },
        };

        private readonly IMyModeService _myModeService;
        private readonly INavigationService _navigationService;
        private readonly IDataTrackingService _dataTrackingService;

        public MyModeListViewModel(IMyModeService myModeService,
            IModesBannerViewModelHelper modesBannerViewModelHelper,
            ILocalizationService localizationService,
            INavigationService navigationService,
            IDataTrackingService dataTrackingService)
        {
            _myModeService = myModeService;
            _navigationService = navigationService;
            _dataTrackingService = dataTrackingService;
            // Items is built once here and never replaced, so rows keep their identity; later
            // marking only flips IsSelected on these same objects.
            Items = modesBannerViewModelHelper.GetCandidatesOfFavoriteModes()
                .Select(mode => new MyModeListModel(mode.MyMode,
                    localizationService.GetLocalizedString(Texts[mode.MyMode].Title),
                    localizationService.GetLocalizedString(Texts[mode.MyMode].Description),
                    mode.ActiveImage,
                    mode.PassiveImage))
                .ToList();
            SelectCommand = new AsyncCommand<MyModeListModel>(OnSelected);
            BackCommand = new AsyncCommand(() => _navigationService.GoBackAsync());
        }

        public IList<MyModeListModel> Items { get; }

        public IAsyncCommand<MyModeListModel> SelectCommand { get; }

        public IAsyncCommand BackCommand { get; }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Started without awaiting, so navigation completes before the stored favourite has
            // been read and marked.
            ShowFavoriteModeAsync().SafeFireAndForget();
        }

        private async Task ShowFavoriteModeAsync()
        {
            var favoriteMode = await _myModeService.GetFavoriteMode();
            foreach (var item in Items)
            {
                // Each row whose mode equals the stored favourite is marked and every other row is
                // cleared; if none matches, all rows end unselected.
                item.IsSelected = item.MyMode == favoriteMode;
            }
        }

        private async Task OnSelected(MyModeListModel item)
        {
            // A null parameter from the binding ends here, with nothing stored, tracked or
            // navigated.
            if (item == null)
            {
                return;
            }

            // The favourite is stored before the marks move; if this call throws, the marks, the
            // tracking and the navigation back are all skipped.
            await _myModeService.SetFavoriteMode(item.MyMode);
            foreach (var candidate in Items)
            {
                // Compares references, so only the tapped row object is marked.
                candidate.IsSelected = candidate == item;
            }

            // Tracked before going back; picking Music, for example, sends the field MyModeOption
            // with the value "Music", the enum member's name.
            await _dataTrackingService.TrackEvent(new DataTrackingEvent(DataTrackingEvents.MyMode) { { DataTrackingFieldNames.MyModeOption, item.MyMode.ToString() } });
            await _navigationService.GoBackAsync();
        }
    }
}
