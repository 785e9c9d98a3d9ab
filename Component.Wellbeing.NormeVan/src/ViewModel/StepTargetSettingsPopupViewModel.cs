/*
 * Step-counter popup for editing the daily step target. InitializeData loads the saved enabled
 * flag and target from configuration, sets the labels and fills the picker with step intervals.
 * Save writes both values back and reports what changed. The picker selection is kept as an
 * invariant-culture string, and SetSelectedItem and ParseSelectedItem convert between it and the
 * int target.
 */
using Component.Contracts;
using Component.Wellbeing.NormeVan.Models;
using Component.Wellbeing.NormeVan.ViewModel.Helper;
using System.Globalization;
using System.Threading.Tasks;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    public class StepTargetSettingsPopupViewModel : TargetSettingsPopupViewModel<int>
    {

        public StepTargetSettingsPopupViewModel(IUiThreadService uiThreadService, IPopupNavigationService popupNavigationService, IConfigurationService configurationService, ILocalizationService localizationService,
            IDataTrackingService dataTrackingService)
            : base(uiThreadService, popupNavigationService, configurationService, localizationService, dataTrackingService)
        {
        }

        protected override async Task InitializeData()
        {
            TargetSettingsEnabled = await ConfigurationService.GetConfiguration<bool>(ConfigurationKeys.StepCounterTargetSettingsEnabled);
            // Snapshot of the enabled flag before any edits. TrackData compares against it to
            // detect that the state was toggled.
            InitialTargetSettingState = TargetSettingsEnabled;

            TargetValue = await ConfigurationService.GetConfiguration<int>(ConfigurationKeys.StepCounterTargetSettings);
            // The invariant culture writes 10000 without group separators, so the same string can
            // be parsed back by ParseSelectedItem.
            TargetValueLabel = TargetValue.ToString(CultureInfo.InvariantCulture);
            TargetActivityLabel = LocalizationService.GetLocalizedString("WellbeingNormeVan_StepCounter_Graph_Legend_Title");

            HeaderText = LocalizationService.GetLocalizedString("WellbeingNormeVan_TargetSettings_Steps");
            RecommendationText = LocalizationService.GetLocalizedString("WellbeingNormeVan_TargetSettings_StepCounterTargetRecommendation");
            AddPickerColumns(new StepCounterTargetSettingsCountIntervals());
            StringFormat = "{0}";
            ToolbarHeaderText = LocalizationService.GetLocalizedString("WellbeingNormeVan_Menu_StepCounter_Title");

            // Selects the stored target in the picker. Through the SelectedItem setter this also
            // sets TargetValueLabel to the same string.
            SetSelectedItem();
        }

        protected override void SetSelectedItem()
        {
            SelectedItem = TargetValue.ToString(CultureInfo.InvariantCulture);
        }

        protected override void Save()
        {
            ConfigurationService.SetConfiguration<bool>(ConfigurationKeys.StepCounterTargetSettingsEnabled, TargetSettingsEnabled);
            // TargetValue is not changed here. TrackData can therefore still compare the value
            // loaded at initialization with the newly saved selection.
            ConfigurationService.SetConfiguration(ConfigurationKeys.StepCounterTargetSettings, ParseSelectedItem());

            var valueChangedField = "StepCounterTargetSettingsChanged";
            var stateChangedField = "StepCounterTargetSettingsStateChanged";

            TrackData(valueChangedField, stateChangedField);
        }

        protected override int ParseSelectedItem()
        {
            // Throws if SelectedItem is not a plain integer string, because no fallback is
            // applied.
            return int.Parse(SelectedItem, CultureInfo.InvariantCulture);
        }
    }
}
