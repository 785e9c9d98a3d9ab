/*
 * Generic base for the target-setting popups. Initialize clears the picker columns, records the
 * category, awaits the subclass InitializeData and only then creates the commands, so the commands
 * stay null until initialization finishes. Cancel restores the selection through SetSelectedItem
 * and closes the popup. Save delegates to the subclass Save and then closes the popup. Subclasses
 * call TrackData from their Save to report a changed target value or enabled state.
 */
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Command;
using System;
using System.Linq;
using Component.Wellbeing.NormeVan.Helper;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Component.Contracts.Models;
using Component.Wellbeing.NormeVan.Models;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public abstract class TargetSettingsPopupViewModel<T> : ViewModelBase
    {
        protected readonly IConfigurationService ConfigurationService;
        protected readonly IDataTrackingService DataTrackingService;
        protected readonly ILocalizationService LocalizationService;
        protected readonly IPopupNavigationService PopupNavigationService;

        private string _headerText;
        private string _recommendationText;
        private string _selectedItem;
        private bool _targetSettingsEnabled;
        private T _targetValue;
        private string _targetValueLabel;
        private string _targetActivityLabel;
        private string _toolbarHeaderText;
        private string _currentGoalLabel;

        /// <summary>
        /// Enabled state as loaded, set by subclasses in InitializeData. TrackData compares it with
        /// TargetSettingsEnabled.
        /// </summary>
        protected bool InitialTargetSettingState;

        public IAsyncCommand CancelCommand { get; set; }
        public IAsyncCommand SaveCommand { get; set; }
        public ICommand<Dictionary<string, string>> SelectedItemChangedCommand { get; set; }

        public T TargetValue
        {
            get => _targetValue;
            set => SetValue(ref _targetValue, value);
        }

        public string TargetValueLabel
        {
            get => _targetValueLabel;
            set => SetValue(ref _targetValueLabel, value);
        }

        public string TargetActivityLabel
        {
            get => _targetActivityLabel;
            set => SetValue(ref _targetActivityLabel, value);
        }

        public string CurrentGoalLabel
        {
            get => _currentGoalLabel;
            set => SetValue(ref _currentGoalLabel, value);
        }

        public bool TargetSettingsEnabled
        {
            get => _targetSettingsEnabled;
            set => SetValue(ref _targetSettingsEnabled, value);
        }
        /// <summary>
        /// Exposed as IList, but AddPickerColumns casts it to List, so it must remain the List
        /// created in the constructor.
        /// </summary>
        public IList<TargetSettingsList> TargetList { get; private set; }

        public string SelectedItem
        {
            get => _selectedItem;
            set
            {
                // A null value is ignored, so the current selection and its label are kept. Any
                // other value is also copied to TargetValueLabel.
                if (value == null)
                    return;

                SetValue(ref _selectedItem, value);
                TargetValueLabel = value;
            }
        }

        public string HeaderText
        {
            get => _headerText;
            set => SetValue(ref _headerText, value);
        }

        public string ToolbarHeaderText
        {
            get => _toolbarHeaderText;
            set => SetValue(ref _toolbarHeaderText, value);
        }

        public string RecommendationText
        {
            get => _recommendationText;
            set => SetValue(ref _recommendationText, value);
        }

        public NormeVanCategory NormeVanCategory { get; set; }
        public string StringFormat { get; set; }

        protected TargetSettingsPopupViewModel(IUiThreadService uiThreadService,
                                               IPopupNavigationService popupNavigationService,
                                               IConfigurationService configurationService,
                                               ILocalizationService localizationService,
                                               IDataTrackingService dataTrackingService) : base(uiThreadService)
        {
            PopupNavigationService = popupNavigationService;
            ConfigurationService = configurationService;
            LocalizationService = localizationService;
            DataTrackingService = dataTrackingService;
            TargetList = new List<TargetSettingsList>();
        }

        /// <summary>
        /// The list is cleared and the category set before InitializeData, so subclasses can use
        /// both. Calling Initialize again replaces the commands with new instances.
        /// </summary>
        public async Task Initialize(NormeVanCategory category)
        {
            await base.Initialize();

            TargetList.Clear();
            NormeVanCategory = category;

            await InitializeData();
            InitializeCommands();
        }

        private void InitializeCommands()
        {
            // Only the picker selection is rebuilt before the popup closes. In the step popup it
            // is rebuilt from TargetValue.
            CancelCommand = new AsyncCommand(async _ =>
            {
                SetSelectedItem();
                await PopupNavigationService.RemovePopupAsync();
            });

            // Save runs synchronously, and its configuration writes are issued before the popup is
            // removed.
            SaveCommand = new AsyncCommand(async _ =>
            {
                Save();
                await PopupNavigationService.RemovePopupAsync();
            });

            SelectedItemChangedCommand = new Command<Dictionary<string, string>>(OnSelectedItemChanged);
        }

        protected abstract Task InitializeData();

        protected abstract void SetSelectedItem();

        protected abstract void Save();

        protected abstract T ParseSelectedItem();

        /// <summary>
        /// Sends up to two separate events. For example, with TargetValue 8000 and a selection of
        /// "10000", it sends one event with valueChangedField set to 10000. If the flag also went
        /// from false to true, a second event carries "State changed from False to True".
        /// </summary>
        protected void TrackData(string valueChangedField, string stateChangedField)
        {
            var selectedValue = ParseSelectedItem();

            // Compares using T.Equals, so the parsed selection must be of the same type as
            // TargetValue to count as unchanged.
            if (!TargetValue.Equals(selectedValue))
            {
                DataTrackingService.TrackEvent(new DataTrackingEvent("WellbeingNormeVan") { { valueChangedField, selectedValue } });
            }

            if (InitialTargetSettingState != TargetSettingsEnabled)
            {
                DataTrackingService.TrackEvent(new DataTrackingEvent("WellbeingNormeVan") { { stateChangedField, $"State changed from {InitialTargetSettingState} to {TargetSettingsEnabled}" } });
            }
        }

        protected void AddPickerColumns(IEnumerable<TargetSettingsList> columns)
        {
            // The list is cleared first, so repeated calls replace the columns rather than append
            // to them.
            TargetList.Clear();
            (TargetList as List<TargetSettingsList>).AddRange(columns);
        }

        protected virtual void OnSelectedItemChanged(Dictionary<string, string> selectedItems)
        {
            if (selectedItems != null)
            {
                // Each entry becomes "value key", and entries are joined with spaces in dictionary
                // order. For example, {"Steps": "10000"} gives "10000 Steps". A null dictionary
                // leaves the label unchanged.
                CurrentGoalLabel = string.Join(" ", selectedItems.Select(i => i.Value + " " + i.Key));
            }
        }
    }
}
