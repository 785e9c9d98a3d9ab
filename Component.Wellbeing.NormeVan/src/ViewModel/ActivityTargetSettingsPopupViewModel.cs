/*
 * Drives the target-setting popup for time-based goals: physical activity in whole minutes and
 * hearing activity in hours and minutes. InitializeData reads the stored enabled flag and target
 * for the current category, fills labels and picker columns, and installs a matching pair of
 * format and parse functions. SetSelectedItem and ParseSelectedItem go through those functions, so
 * the picker's string selection and the stored TimeSpan convert back and forth the same way. Save
 * writes the flag and the parsed target back to configuration, replacing a zero selection with one
 * picker increment.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.ViewModel.Helper;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    public class ActivityTargetSettingsPopupViewModel : TargetSettingsPopupViewModel<TimeSpan>
    {
        /// <summary>
        /// Set only by InitializeData for PhysicalActivity or HearingActivity; SetSelectedItem and
        /// ParseSelectedItem depend on one of those branches having run.
        /// </summary>
        private Func<string, TimeSpan> _timeParseFunc;
        private Func<TimeSpan, string> _timeFormatFunc;

        private readonly string _hearingActivityFormat = "hh\\:mm";

        public ActivityTargetSettingsPopupViewModel(
            IUiThreadService uiThreadService,
            IPopupNavigationService popupNavigationService,
            IConfigurationService configurationService,
            ILocalizationService localizationService,
            IDataTrackingService dataTrackingService) :
            base(uiThreadService, popupNavigationService, configurationService, localizationService, dataTrackingService)
        {
        }

        protected override async Task InitializeData()
        {
            if (NormeVanCategory == NormeVanCategory.PhysicalActivity)
            {
                TargetSettingsEnabled = await ConfigurationService.GetConfiguration<bool>(ConfigurationKeys.PhysicalActivityTargetSettingsEnabled);
                // Keeps the value loaded from configuration available after the user toggles
                // TargetSettingsEnabled.
                InitialTargetSettingState = TargetSettingsEnabled;

                TargetValue = await ConfigurationService.GetConfiguration<TimeSpan>(ConfigurationKeys.PhysicalActivityTargetSettings);
                TargetValueLabel = TargetValue.TotalMinutes.ToString(CultureInfo.InvariantCulture);
                TargetActivityLabel = LocalizationService.GetLocalizedString("WellbeingNormeVan_TargetSettings_Activity");
                HeaderText = LocalizationService.GetLocalizedString("WellbeingNormeVan_TargetSettings_TargetLabelPhysicalActivity");
                RecommendationText = LocalizationService.GetLocalizedString("WellbeingNormeVan_TargetSettings_PhysicalActivityTargetRecommendation");

                var timeIntervals = new PhysicalActivityTargetSettingsTimeIntervals(LocalizationService);
                AddPickerColumns(timeIntervals);

                StringFormat = "{0}";

                // Physical activity round-trips as whole minutes: a 45-minute target formats to
                // "45", and int.Parse turns "45" back into 45 minutes.
                _timeFormatFunc = time => time.TotalMinutes.ToString(CultureInfo.InvariantCulture);
                _timeParseFunc = minutes => TimeSpan.FromMinutes(int.Parse(minutes));
            }
            else if (NormeVanCategory == NormeVanCategory.HearingActivity)
            {
                TargetSettingsEnabled = await ConfigurationService.GetConfiguration<bool>(ConfigurationKeys.HearingActivityTargetSettingsEnabled);
                InitialTargetSettingState = TargetSettingsEnabled;

                TargetValue = await ConfigurationService.GetConfiguration<TimeSpan>(ConfigurationKeys.HearingActivityTargetSettings);
                TargetValueLabel = TargetValue.ToString(_hearingActivityFormat, CultureInfo.InvariantCulture);
                TargetActivityLabel = LocalizationService.GetLocalizedString("WellbeingNormeVan_Hearing_Graph_Legend_Title");
                HeaderText = LocalizationService.GetLocalizedString("WellbeingNormeVan_TargetSettings_TargetLabelHearingActivity");
                RecommendationText = LocalizationService.GetLocalizedString("WellbeingNormeVan_TargetSettings_HearingActivityTargetRecommendation");

                var timeIntervals = new HearingActivityTargetSettingsTimeIntervals(LocalizationService);
                AddPickerColumns(timeIntervals);

                // Uses two placeholders here against one for physical activity, in line with the
                // colon-separated text this branch formats and parses.
                StringFormat = "{0}:{1}";

                // Hearing activity round-trips as hours and minutes: 1 h 30 min formats to
                // "01:30", and TimeSpan.Parse reads "01:30" back as 1 hour 30 minutes.
                _timeFormatFunc = time => time.ToString(_hearingActivityFormat, CultureInfo.InvariantCulture);
                _timeParseFunc = time => TimeSpan.Parse(time);
            }

            ToolbarHeaderText = LocalizationService.GetLocalizedString("WellbeingNormeVan_TargetSettings_Hours");
            // Runs last because it needs both the loaded TargetValue and the format function
            // chosen above.
            SetSelectedItem();
        }

        protected override void Save()
        {
            if (NormeVanCategory == NormeVanCategory.PhysicalActivity)
            {
                ConfigurationService.SetConfiguration(ConfigurationKeys.PhysicalActivityTargetSettingsEnabled, TargetSettingsEnabled);
                // The enabled flag is stored as toggled, while the target goes through
                // ParseSelectedItemOrDefault so a zero pick is never persisted.
                ConfigurationService.SetConfiguration(ConfigurationKeys.PhysicalActivityTargetSettings, ParseSelectedItemOrDefault());
                TrackData("PhysicalActivityTargetSettingsChanged", "PhysicalActivityTargetSettingsStateChanged");
            }
            else if (NormeVanCategory == NormeVanCategory.HearingActivity)
            {
                ConfigurationService.SetConfiguration(ConfigurationKeys.HearingActivityTargetSettingsEnabled, TargetSettingsEnabled);
                ConfigurationService.SetConfiguration(ConfigurationKeys.HearingActivityTargetSettings, ParseSelectedItemOrDefault());
                TrackData("HearingActivityTargetSettingsChanged", "HearingActivityTargetSettingsStateChanged");
            }
        }

        protected override void SetSelectedItem()
        {
            SelectedItem = _timeFormatFunc(TargetValue);
        }

        protected override TimeSpan ParseSelectedItem()
        {
            return _timeParseFunc(SelectedItem);
        }

        /// <summary>
        /// Guarantees a non-zero target: a selection that parses to TimeSpan.Zero becomes one
        /// increment period of the matching intervals class. Any category other than
        /// PhysicalActivity takes the hearing increment through the else branch.
        /// </summary>
        TimeSpan ParseSelectedItemOrDefault()
        {
            var selectedTargetValue = ParseSelectedItem();

            if (selectedTargetValue == TimeSpan.Zero)
            {
                if (NormeVanCategory == NormeVanCategory.PhysicalActivity)
                {
                    selectedTargetValue = TimeSpan.FromMinutes(PhysicalActivityTargetSettingsTimeIntervals.IncrementPeriodInMinutes);
                }
                else
                {
                    selectedTargetValue = TimeSpan.FromMinutes(HearingActivityTargetSettingsTimeIntervals.IncrementPeriodInMinutes);
                }
            }

            return selectedTargetValue;
        }
    }
}
