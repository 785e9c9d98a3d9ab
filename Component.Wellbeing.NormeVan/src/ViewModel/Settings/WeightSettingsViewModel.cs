/*
 * Keeps a user weight in kilograms and pounds as two text fields bound to the view, and stores
 * both under one configuration key. Leaving either field parses and rounds it, then overwrites the
 * other field with the converted value. Once Initialize has finished, every changed field raises
 * WeightChangedEvent for the parent settings screen. CanStore compares the parsed input with the
 * last stored weight, and CanReset reports whether a stored weight exists. Text is parsed and
 * formatted with the current UI culture.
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
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.NormeVan.ViewModel.Settings
{
    public class WeightSettingsViewModel : ViewModelBase
    {
        private string _displayWeightInKg;
        private string _displayWeightInLbs;
        private string _preferredUnit;

        /// <summary>
        /// Kilograms are multiplied by this factor to get pounds, and pounds are divided by it to
        /// get kilograms.
        /// </summary>
        private const double KilogramToPoundConversionFactor = 2.205;
        private const string NumberFormatString = "F0";
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// False while Initialize fills the fields, so loading a stored weight raises no change
        /// events.
        /// </summary>
        private bool _isInitialized;
        private bool _hasWeightConfiguration;
        /// <summary>
        /// Holds the last weight read or stored, and is null after Reset. CanStore compares the
        /// current input against it.
        /// </summary>
        private MetricAndImperialWeight _currentWeightReadFromConfiguration;
        public event EventHandler WeightChangedEvent;


        /// <summary>
        /// Decided by comparing the symbol text, not a MeasurementUnit value.
        /// </summary>
        public bool IsPreferredUnitKg => PreferredUnit == "kg";

        public string DisplayWeightInKg
        {
            get => _displayWeightInKg;
            set
            {
                // The change event fires only when SetValue reports a new value and Initialize has
                // finished.
                if (SetValue(ref _displayWeightInKg, value) && _isInitialized)
                {
                    OnWeightChangedEvent();
                }
            }
        }

        public string DisplayWeightInLbs
        {
            get => _displayWeightInLbs;
            set
            {
                if (SetValue(ref _displayWeightInLbs, value) && _isInitialized)
                {
                    OnWeightChangedEvent();
                }
            }
        }

        public ICommand WeightInKgUnfocusedCommand { get; }
        public ICommand WeightInLbsUnfocusedCommand { get; }

        public string PreferredUnit
        {
            get => _preferredUnit;
            set
            {
                SetValue(ref _preferredUnit, value);
                OnPropertyChanged(nameof(IsPreferredUnitKg));
            }
        }

        public WeightSettingsViewModel(IUiThreadService uiThreadService, IConfigurationService configurationService)
            : base(uiThreadService)
        {
            _configurationService = configurationService;
            WeightInKgUnfocusedCommand = new Command.Command(_ => SetWeightInKg());
            WeightInLbsUnfocusedCommand = new Command.Command(_ => SetWeightInLbs());
        }

        public override async Task Initialize()
        {
            _hasWeightConfiguration = await _configurationService.ContainsConfiguration<MetricAndImperialWeight>(ConfigurationKeys.UserWeight);
            // Kilograms is the default unit until a stored configuration replaces it.
            PreferredUnit = MeasurementUnit.Kilograms.ToSymbol();
            if (_hasWeightConfiguration)
            {
                _currentWeightReadFromConfiguration = (await _configurationService.GetConfiguration<MetricAndImperialWeight>(ConfigurationKeys.UserWeight)).CreateCopy();
                InitializeDisplayValues(_currentWeightReadFromConfiguration);

            }

            _isInitialized = true;

        }

        private void InitializeDisplayValues(MetricAndImperialWeight currentWeight)
        {
            // Kilograms and pounds are filled from their own stored numbers, not converted from
            // one another.
            PreferredUnit = currentWeight.PreferredUnit.ToSymbol();
            SetDisplayInKg(currentWeight.WeightInKg);
            SetDisplayInLbs(currentWeight.WeightInPounds);
        }

        /// <summary>
        /// double.Parse throws on text that is not a number, so Store relies on the caller having
        /// checked HasValues. Each field is stored as its own rounded number, so kilograms and
        /// pounds hold whatever the two fields show.
        /// </summary>
        public async Task Store()
        {
            var metricAndImperialWeight = new MetricAndImperialWeight(
            PreferredUnit.ToMeasurementUnit(),
            ParseCurrentInput(DisplayWeightInKg),
            ParseCurrentInput(DisplayWeightInLbs));

            await _configurationService.SetConfiguration(ConfigurationKeys.UserWeight, metricAndImperialWeight);
            _currentWeightReadFromConfiguration = metricAndImperialWeight.CreateCopy();
            _hasWeightConfiguration = true;
            OnWeightChangedEvent();
        }

        public bool CanStore()
        {
            if (HasValues())
            {
                // The input is built exactly as Store builds it, so equality means saving would
                // write nothing new.
                var temporaryCopyOfSelectedWeight = new MetricAndImperialWeight(PreferredUnit.ToMeasurementUnit(),
                    ParseCurrentInput(DisplayWeightInKg),
                    ParseCurrentInput(DisplayWeightInLbs));
                return !temporaryCopyOfSelectedWeight.Equals(_currentWeightReadFromConfiguration);
            }

            return false;
        }

        public bool HasValues()
        {
            return DisplayWeightInKg.IsNumber() && DisplayWeightInLbs.IsNumber();
        }

        public async Task Reset()
        {
            // The unit goes back to kilograms before the stored weight is deleted. Emptying the
            // fields afterwards raises the change event for each field that was not already empty.
            PreferredUnit = MeasurementUnit.Kilograms.ToSymbol();
            await _configurationService.DeleteConfiguration<MetricAndImperialWeight>(ConfigurationKeys.UserWeight);
            _currentWeightReadFromConfiguration = null;
            _hasWeightConfiguration = false;
            DisplayWeightInKg = string.Empty;
            DisplayWeightInLbs = string.Empty;
        }

        public bool CanReset()
        {
            return _hasWeightConfiguration;
        }

        private void SetWeightInKg()
        {
            // Input that does not parse, whitespace included, is skipped here, and HasValues does
            // not count it as a value.
            if (!DisplayWeightInKg.IsNumber())
            {
                return;
            }

            // For example, 70 kg stays "70", and 70 * 2.205 = 154.35 gives 154 lbs.
            var newWeightValueInKg = ParseCurrentInput(DisplayWeightInKg);
            SetDisplayInKg(newWeightValueInKg);
            SetDisplayInLbs(ConvertFromKgToPounds(newWeightValueInKg));
        }

        private void SetWeightInLbs()
        {
            if (!DisplayWeightInLbs.IsNumber())
            {
                return;
            }

            // For example, 154 lbs gives 154 / 2.205 = 69.84, which rounds to 70 kg. Because both
            // directions round, a round trip can move: 155 lbs shows as 70 kg, but 70 kg would
            // show as 154 lbs.
            var newWeightValueInLbs = ParseCurrentInput(DisplayWeightInLbs);
            SetDisplayInLbs(newWeightValueInLbs);
            SetDisplayInKg(ConvertFromPoundsToKg(newWeightValueInLbs));
        }

        private void SetDisplayInKg(double weightInKg)
        {
            DisplayWeightInKg = weightInKg.ToString(NumberFormatString, CultureInfo.CurrentUICulture);
        }

        private void SetDisplayInLbs(double weightInLbs)
        {
            DisplayWeightInLbs = weightInLbs.ToString(NumberFormatString, CultureInfo.CurrentUICulture);
        }

        private double ParseCurrentInput(string input)
        {
            // Math.Round uses banker's rounding by default, so 70.5 gives 70 and 71.5 gives 72.
            return Math.Round(double.Parse(input, CultureInfo.CurrentUICulture));
        }


        private static double ConvertFromPoundsToKg(double weightValueInPounds)
        {
            return Math.Round(weightValueInPounds / KilogramToPoundConversionFactor);
        }

        private static double ConvertFromKgToPounds(double weightValueInKg)
        {
            return Math.Round(weightValueInKg * KilogramToPoundConversionFactor);
        }

        /// <summary>
        /// Raised after Store and on field changes after Initialize. Handlers receive
        /// EventArgs.Empty and must read the fields themselves.
        /// </summary>
        protected virtual void OnWeightChangedEvent()
        {
            WeightChangedEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
