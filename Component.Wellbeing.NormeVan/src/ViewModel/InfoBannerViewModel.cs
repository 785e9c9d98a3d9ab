/*
 * Shows or hides a dismissible info banner for one category. Initialize maps the category to a
 * boolean configuration key and reads it to decide whether the banner is visible. The close
 * command writes false to that same key, hides the banner and invokes an optional callback.
 * Initialize must run before the command is used, since the command and the key are both set
 * there.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using Component.Wellbeing.NormeVan.Helper;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    public class InfoBannerViewModel : ViewModelBase
    {
        private readonly IConfigurationService _configurationService;
        private IAsyncCommand _closeInfoBannerCommand;
        /// <summary>
        /// Chosen by IdentifyConfigurationKey and shared by the read in Initialize and the write in
        /// CloseInfoBanner.
        /// </summary>
        private ConfigurationKey<bool> _configurationKey;
        private Func<Task> _postCloseAction;
        private NormeVanCategory _selectedActivityType;
        private bool _shouldShowInfoBanner;

        public bool ShouldShowInfoBanner
        {
            get => _shouldShowInfoBanner;
            set => SetValue(ref _shouldShowInfoBanner, value);
        }

        public IAsyncCommand CloseInfoBannerCommand
        {
            get => _closeInfoBannerCommand;
            set => SetValue(ref _closeInfoBannerCommand, value);
        }

        public NormeVanCategory SelectedActivityType
        {
            get => _selectedActivityType;
            set => SetValue(ref _selectedActivityType, value);
        }

        public InfoBannerViewModel(IUiThreadService uiThreadService,
            IConfigurationService configurationService) : base(uiThreadService)
        {
            _configurationService = configurationService;
        }

        /// <summary>
        /// The callback is stored only after Initialize completes. Calling Initialize alone leaves
        /// any earlier callback in place.
        /// </summary>
        public async Task InitializeWithCallback(NormeVanCategory selectedActivityType, Func<Task> callBack)
        {
            await Initialize(selectedActivityType);
            _postCloseAction = callBack;
        }

        public async Task Initialize(NormeVanCategory selectedActivityType)
        {
            SelectedActivityType = selectedActivityType;
            // A new command instance is created on each call, and its setter raises a change
            // notification for bound views.
            InitializeCommands();

            _configurationKey = IdentifyConfigurationKey();
            ShouldShowInfoBanner = await _configurationService.GetConfiguration(_configurationKey);
        }

        private ConfigurationKey<bool> IdentifyConfigurationKey()
        {
            switch (SelectedActivityType)
            {
                case NormeVanCategory.PhysicalActivity:
                    return ConfigurationKeys.ShowPhysicalActivityBanner;
                case NormeVanCategory.SocialActivity:
                    return ConfigurationKeys.ShowSocialActivityBanner;
                case NormeVanCategory.HearingActivity:
                    return ConfigurationKeys.ShowHearingActivityBanner;
                case NormeVanCategory.SyncReminder:
                    return ConfigurationKeys.ShowSyncReminderBanner;
                default:
                    // An unknown category throws ArgumentOutOfRangeException with the category's
                    // name as the parameter name.
                    throw new ArgumentOutOfRangeException(SelectedActivityType.ToString(), "Unknown ActivityType selected");
            }
        }

        private async Task CloseInfoBanner()
        {
            // The false value is persisted first, so the next Initialize for this category reads
            // the banner as hidden.
            await _configurationService.SetConfiguration(_configurationKey, false);
            ShouldShowInfoBanner = false;
            // The callback's returned task is not awaited, so closing finishes without waiting for
            // it.
            _postCloseAction?.Invoke();
        }

        private void InitializeCommands()
        {
            CloseInfoBannerCommand = new AsyncCommand(_ => CloseInfoBanner());
        }
    }
}
