/*
 * Keeps a user height in two linked forms, centimetres and feet plus inches, as text fields bound
 * to the view, and stores it under one configuration key. Leaving a field runs an unfocused
 * command that parses and rounds it, then rewrites both forms so that they agree. After
 * Initialize, each change to a display field raises HeightChangedEvent, which the parent settings
 * screen uses to enable or disable saving. CanStore compares the parsed input with the last stored
 * value, and CanReset only reports whether a stored value exists. Parsing and formatting follow
 * the current UI culture.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Wellbeing.NormeVan.Extensions;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.Models;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.NormeVan.ViewModel.Settings
{
    public class HeightSettingsViewModel : ViewModelBase
    {
        private readonly IConfigurationService _configurationService;

        private string _displayHeightInCm;
        private string _displayHeightInInches;
        private string _displayHeightInFeet;
        private const string NumberFormatString = "F0";
        private const int InchesInOneFoot = 12;
        private const double CmToInchConversionFactor = 2.54;

        private string _preferredUnit;
        private bool _hasHeightConfiguration;
        /// <summary>
        /// Stays false while Initialize fills the display fields, so loading a stored height raises
        /// no change events.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Holds the last height read or stored, and is null after Reset. CanStore compares the
        /// current input against it.
        /// </summary>
        private MetricAndImperialHeight _currentHeightReadFromConfiguration;
        public event EventHandler HeightChangedEvent;

        public HeightSettingsViewModel(IUiThreadService uiThreadService, IConfigurationService configurationService)
            : base(uiThreadService)
        {
            _configurationService = configurationService;
            HeightInCmUnfocusedCommand = new Command.Command(_ => SetHeightInCm());
            HeightInFeetAndInchesUnfocusedCommand = new Command.Command(_ => SetHeightInFeetAndInches());
        }

        public override async Task Initialize()
        {
            _hasHeightConfiguration = await _configurationService.ContainsConfiguration<MetricAndImperialHeight>(ConfigurationKeys.UserHeight);
            // Centimetres is the default unit. A stored configuration replaces it in
            // InitializeDisplayValues.
            PreferredUnit = MeasurementUnit.Centimeters.ToSymbol();
            if (_hasHeightConfiguration)
            {
                _currentHeightReadFromConfiguration = (await _configurationService.GetConfiguration<MetricAndImperialHeight>(ConfigurationKeys.UserHeight)).CreateCopy();
                InitializeDisplayValues(_currentHeightReadFromConfiguration);
            }

            _isInitialized = true;
        }

        /// <summary>
        /// Decided by comparing the symbol text, not a MeasurementUnit value.
        /// </summary>
        public bool IsPreferredUnitCm => PreferredUnit == "cm";

        public string DisplayHeightInCm
        {
            get => _displayHeightInCm;
            set
            {
                // The change event fires only when SetValue reports a new value and Initialize has
                // finished. The inch and feet setters below follow the same rule.
                if (SetValue(ref _displayHeightInCm, value) && _isInitialized)
                {
                    OnHeightChangedEvent();
                }
            }
        }

        public string DisplayHeightInInches
        {
            get => _displayHeightInInches;
            set
            {
                if (SetValue(ref _displayHeightInInches, value) && _isInitialized)
                {
                    OnHeightChangedEvent();
                }
            }
        }
        public string DisplayHeightInFeet
        {
            get => _displayHeightInFeet;
            set
            {
                if (SetValue(ref _displayHeightInFeet, value) && _isInitialized)
                {
                    OnHeightChangedEvent();
                }
            }
        }

        public string PreferredUnit
        {
            get => _preferredUnit;
            set
            {
                // IsPreferredUnitCm is announced on every set, even when the unit does not change.
                SetValue(ref _preferredUnit, value);
                OnPropertyChanged(nameof(IsPreferredUnitCm));
            }
        }

        public ICommand HeightInCmUnfocusedCommand { get; }
        public ICommand HeightInFeetAndInchesUnfocusedCommand { get; }

        private void InitializeDisplayValues(MetricAndImperialHeight currentHeight)
        {
            // Both forms are filled from their own stored numbers rather than converted from one
            // another.
            PreferredUnit = currentHeight.PreferredUnit.ToSymbol();
            SetDisplayHeightInCm(currentHeight.HeightInCm);
            SetDisplayHeightInFeetAndInches(currentHeight.HeightInInches);
        }

        /// <summary>
        /// double.Parse throws on text that is not a number, so Store relies on the caller having
        /// checked HasValues. Centimetres and total inches are each stored as rounded numbers.
        /// </summary>
        public async Task Store()
        {
            var metricAndImperialHeight = new MetricAndImperialHeight(
                PreferredUnit.ToMeasurementUnit(),
                ParseCurrentInputInCm(DisplayHeightInCm),
                ParseCurrentInputInFeetAndInches(DisplayHeightInFeet, DisplayHeightInInches));

            await _configurationService.SetConfiguration(ConfigurationKeys.UserHeight, metricAndImperialHeight);
            _currentHeightReadFromConfiguration = metricAndImperialHeight.CreateCopy();

            // Marking the configuration as present makes CanReset true. The event lets listeners
            // recompute their save state against the new stored value.
            _hasHeightConfiguration = true;
            OnHeightChangedEvent();
        }

        public bool CanStore()
        {
            if (HasValues())
            {
                // The current input is built the same way Store builds it, so that equality with
                // the stored copy means the save button has nothing to write. HasValues has
                // checked that every field parses.
                var currentHeight = new MetricAndImperialHeight(
                    PreferredUnit.ToMeasurementUnit(),
                    ParseCurrentInputInCm(DisplayHeightInCm),
                    ParseCurrentInputInFeetAndInches(DisplayHeightInFeet, DisplayHeightInInches));
                return !currentHeight.Equals(_currentHeightReadFromConfiguration);
            }

            return false;
        }

        public bool HasValues()
        {
            return DisplayHeightInCm.IsNumber() && DisplayHeightInFeet.IsNumber() && DisplayHeightInInches.IsNumber();
        }

        public async Task Reset()
        {
            // The unit goes back to centimetres before the stored height is deleted. The fields
            // are emptied last, and since Initialize is done, each field that was not already
            // empty raises the change event.
            PreferredUnit = MeasurementUnit.Centimeters.ToSymbol();
            await _configurationService.DeleteConfiguration<MetricAndImperialHeight>(ConfigurationKeys.UserHeight);
            _currentHeightReadFromConfiguration = null;
            _hasHeightConfiguration = false;

            DisplayHeightInCm = string.Empty;
            DisplayHeightInInches = string.Empty;
            DisplayHeightInFeet = string.Empty;
        }

        public bool CanReset()
        {
            return _hasHeightConfiguration;
        }

        private double ParseCurrentInputInCm(string input)
        {
            // Math.Round uses banker's rounding by default, so 170.5 gives 170 and 171.5 gives
            // 172.
            return Math.Round(double.Parse(input, CultureInfo.CurrentUICulture));
        }

        private double ParseCurrentInputInFeetAndInches(string feetInput, string inchesInput)
        {
            // Parses with the UI culture. Feet and inches are both rounded, for example 5 ft and
            // 9.4 in gives 69 inches.
            return (Math.Round(double.Parse(feetInput, CultureInfo.CurrentUICulture)) * InchesInOneFoot)
                   + Math.Round(double.Parse(inchesInput, CultureInfo.CurrentUICulture));
        }

        /// <summary>
        /// Runs when the centimetre field loses focus. For example, 180 stays "180", and 180 / 2.54
        /// = 70.87 rounds to 71 inches, shown as 5 ft 11 in.
        /// </summary>
        private void SetHeightInCm()
        {
            if (!DisplayHeightInCm.IsNumber())
            {
                return;
            }

            var heightInCm = ParseCurrentInputInCm(DisplayHeightInCm);
            SetDisplayHeightInCm(heightInCm);
            SetDisplayHeightInFeetAndInches(ConvertFromCmToInches(heightInCm));
        }

        /// <summary>
        /// Runs when the feet or inches field loses focus, and needs both to parse. For example, 5
        /// ft 14 in gives 74 inches, shown as 6 ft 2 in, and 74 * 2.54 = 187.96 gives 188 cm.
        /// </summary>
        private void SetHeightInFeetAndInches()
        {
            if (!DisplayHeightInFeet.IsNumber() || !DisplayHeightInInches.IsNumber())
            {
                return;
            }

            var inches = ParseCurrentInputInFeetAndInches(DisplayHeightInFeet, DisplayHeightInInches);
            SetDisplayHeightInCm(ConvertFromInchesToCm(inches));
            SetDisplayHeightInFeetAndInches(inches);
        }

        private void SetDisplayHeightInCm(double heightInCm)
        {
            DisplayHeightInCm = heightInCm.ToString(NumberFormatString, CultureInfo.CurrentUICulture);
        }

        private void SetDisplayHeightInFeetAndInches(double heightInInches)
        {
            // Splits total inches into whole feet and the remainder, so 71 gives 5 feet and 11
            // inches.
            var feet = Math.Floor(heightInInches / InchesInOneFoot);
            var inchesPartOfHeight = heightInInches % InchesInOneFoot;

            DisplayHeightInFeet = feet.ToString(CultureInfo.CurrentUICulture);
            DisplayHeightInInches = inchesPartOfHeight.ToString(NumberFormatString, CultureInfo.CurrentUICulture);
        }

        private double ConvertFromCmToInches(double input)
        {
            // Both conversions round to whole units, so the two forms can disagree by a step. 181
            // cm gives 71.26, shown as 71 in, while the centimetre field keeps 181; converting 71
            // in back gives 180 cm.
            return Math.Round(input / CmToInchConversionFactor);
        }

        private double ConvertFromInchesToCm(double currentHeightValue)
        {
            return Math.Round(currentHeightValue * CmToInchConversionFactor);
        }
        protected virtual void OnHeightChangedEvent()
        {
            HeightChangedEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
