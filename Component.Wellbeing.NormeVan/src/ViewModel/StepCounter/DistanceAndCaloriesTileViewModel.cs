/*
 * Fills a tile with today's walked distance and an estimate of calories burned, both worked out
 * from the step count. Update runs UpdateDistance and then UpdateCalories. Each of them calls
 * CalculateDistanceWalkedInKilometers, which turns the configured height (or a default) into a
 * stride length and multiplies it by today's steps. Distance is shown in kilometers or miles,
 * following the configured measurement unit. Calories are always computed from the kilometer
 * figure and the configured weight (or a default). Each displayed number is a string ending in a
 * space, and its unit text is held in a separate property.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.Models;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.NormeVan.ViewModel.StepCounter
{
    public class DistanceAndCaloriesTileViewModel : TileContentViewModel
    {
        /// <summary>
        /// Supplies the measurement unit, height and weight settings. They are read again on every
        /// Update, so a changed setting shows up on the next Update.
        /// </summary>
        private readonly IConfigurationService _configurationService;

        private string _caloriesBurned;
        private string _caloriesBurnedUnit;
        private string _distanceWalked;
        private string _distanceWalkedUnit;

        public string DistanceWalked
        {
            get => _distanceWalked;
            set => SetValue(ref _distanceWalked, value);
        }

        public string DistanceWalkedUnit
        {
            get => _distanceWalkedUnit;
            set => SetValue(ref _distanceWalkedUnit, value);
        }

        public string CaloriesBurned
        {
            get => _caloriesBurned;
            set => SetValue(ref _caloriesBurned, value);
        }

        public string CaloriesBurnedUnit
        {
            get => _caloriesBurnedUnit;
            set => SetValue(ref _caloriesBurnedUnit, value);
        }

        /// <summary>
        /// Stride length is taken as this fraction of the user's height, e.g. 156.972 cm × 0.414 ≈
        /// 65 cm.
        /// </summary>
        private const double StrideLengthMultiplier = 0.414;
        /// <summary>
        /// Used as centimeters per inch: a height in inches is multiplied by it.
        /// </summary>
        private const double CmToInchConversionFactor = 2.54;
        private const int MetersPerKilometer = 1000;
        private const int DecimalPlaceCount = 2;
        private const double KilometersToMilesRatio = 1.609;
        /// <summary>
        /// Fallback weight in kilograms, used when no weight is configured or the configured weight
        /// is zero.
        /// </summary>
        private const double DefaultUserWeight = 82;
        /// <summary>
        /// Fallback height in inches, about 156.97 cm after conversion.
        /// </summary>
        private const double DefaultUserHeightInInches = 61.8;
        /// <summary>
        /// Configured height or weight values closer to zero than this count as unset and are
        /// replaced by the defaults.
        /// </summary>
        private const double DoubleTolerance = 0.0000000001;
        /// <summary>
        /// Turns centimeters into meters in the stride calculation.
        /// </summary>
        private const int HundredDenominator = 100;
        private const double CalorieCalculationMultiplier = 0.9;

        private const string KilometerUnitText = "km";
        private const string MileUnitText = "mi";
        private const string CalorieUnitText = "kcal";

        public DistanceAndCaloriesTileViewModel(IUiThreadService uiThreadService,
                                                ILocalizationService localizationService,
                                                IPopupNavigationService popupNavigationService,
                                                InfoPopupViewModel infoPopupViewModel,
                                                IConfigurationService configurationService,
                                                IDataTrackingService dataTrackingService) : base(uiThreadService, localizationService, popupNavigationService, infoPopupViewModel, dataTrackingService)
        {
            TileType = TileType.DistanceAndCalories;
            _configurationService = configurationService;
        }

        /// <summary>
        /// Null data is ignored and the previously shown values stay. Otherwise distance and
        /// calories are both recomputed from the same data.
        /// </summary>
        public override async Task Update(WellbeingData wellbeingData)
        {
            if (wellbeingData == null)
                return;

            await UpdateDistance(wellbeingData);
            await UpdateCalories(wellbeingData);
        }

        private async Task UpdateDistance(WellbeingData wellbeingData)
        {
            var measurementUnit = await _configurationService.GetConfiguration(ConfigurationKeys.MeasurementUnit);

            // Any unit other than the two handled here throws InvalidEnumArgumentException.
            // Because Update awaits this first, UpdateCalories is then skipped for that call.
            switch (measurementUnit)
            {
                case MeasurementUnit.Kilometer:
                    var kilometerDistanceWalked = await CalculateDistanceWalkedInKilometers(wellbeingData);
                    // Rounded to two decimals before formatting, e.g. 6.49864 km becomes "6.5 ".
                    // The trailing space separates the number from the unit label.
                    DistanceWalked = $"{Math.Round(kilometerDistanceWalked, DecimalPlaceCount)} ";
                    DistanceWalkedUnit = KilometerUnitText;
                    break;
                case MeasurementUnit.Mile:
                    var milesDistanceWalked = await CalculateDistanceWalkedInMiles(wellbeingData);
                    DistanceWalked = $"{Math.Round(milesDistanceWalked, DecimalPlaceCount)} ";
                    DistanceWalkedUnit = MileUnitText;
                    break;
                default:
                    throw new InvalidEnumArgumentException(nameof(measurementUnit), (int) measurementUnit, typeof(MeasurementUnit));
            }
        }

        private async Task<double> CalculateDistanceWalkedInMiles(WellbeingData wellbeingData)
        {
            // Example: 6.49864 km / 1.609 ≈ 4.039, which is shown as 4.04 mi.
            return await CalculateDistanceWalkedInKilometers(wellbeingData) / KilometersToMilesRatio;
        }

        private async Task<double> CalculateDistanceWalkedInKilometers(WellbeingData wellbeingData)
        {
            var userHeight = await _configurationService.GetConfiguration(ConfigurationKeys.UserHeight);
            var userHeightInCm = ConvertToCmFromInches(DefaultUserHeightInInches);

            // A missing height setting, or a stored height within DoubleTolerance of zero, falls
            // back to the default height.
            if (userHeight != null)
                userHeightInCm = Math.Abs(userHeight.HeightInInches - 0) > DoubleTolerance ? ConvertToCmFromInches(userHeight.HeightInInches) : ConvertToCmFromInches(DefaultUserHeightInInches);

            // Stride in meters. With the default height: 156.972 cm × 0.414 / 100 ≈ 0.6499 m.
            var strideLength = userHeightInCm * StrideLengthMultiplier / HundredDenominator;

            // Only today's step count is used; any historic data in the argument is ignored.
            var stepsTaken = wellbeingData.ForActualPeriod(ActualPeriod.Today, Activity.Steps).StepCount;

            // Example: 10000 steps × 0.6499 m / 1000 ≈ 6.499 km.
            return stepsTaken * strideLength / MetersPerKilometer;
        }

        private static double ConvertToCmFromInches(double userHeightValue)
        {
            return userHeightValue * CmToInchConversionFactor;
        }

        private async Task UpdateCalories(WellbeingData wellbeingData)
        {
            var userWeight = await _configurationService.GetConfiguration(ConfigurationKeys.UserWeight);
            // Always in kilometers, whatever unit is displayed. The distance is rounded to two
            // decimals first, so calories follow the shown kilometer value rather than the
            // unrounded one.
            var distanceInKilometers = Math.Round(await CalculateDistanceWalkedInKilometers(wellbeingData), DecimalPlaceCount);
            var userWeightInKg = DefaultUserWeight;

            // A missing weight setting, or a weight within DoubleTolerance of zero, falls back to
            // DefaultUserWeight.
            if (userWeight != null)
                userWeightInKg = Math.Abs(userWeight.WeightInKg - 0) > DoubleTolerance ? userWeight.WeightInKg : DefaultUserWeight;

            // Example: 6.5 km × 82 kg × 0.9 = 479.7, which Convert.ToInt32 rounds to 480. It
            // rounds to the nearest integer, with ties going to even, rather than truncating.
            var caloriesBurned = Convert.ToInt32(distanceInKilometers * userWeightInKg * CalorieCalculationMultiplier);

            CaloriesBurned = $"{caloriesBurned} ";
            CaloriesBurnedUnit = CalorieUnitText;
        }

        /// <summary>
        /// The base class runs first, then the title and content are set for the two popup types
        /// this tile supports. Any other type throws InvalidEnumArgumentException, after the base
        /// call has already run.
        /// </summary>
        protected override async Task InitializeInfoPopupViewModel(InfoPopupType infoPopupType)
        {
            await base.InitializeInfoPopupViewModel(infoPopupType);

            switch (infoPopupType)
            {
                case InfoPopupType.DistanceWalkedInfo:
                    InfoPopupViewModel.InitializeInfoPopup(LocalizationService.GetLocalizedString("WellbeingNormeVan_Distance_Walked_Info_Title"), LocalizationService.GetLocalizedString("WellbeingNormeVan_Distance_Walked_Info_Content"));
                    break;
                case InfoPopupType.CaloriesBurnedInfo:
                    // True only when both the height and the weight settings exist, which selects
                    // the first calories content text; otherwise the second text is shown.
                    var doesUserHeightExist = await _configurationService.ContainsConfiguration(ConfigurationKeys.UserHeight) && await _configurationService.ContainsConfiguration(ConfigurationKeys.UserWeight);
                    InfoPopupViewModel.InitializeInfoPopup(LocalizationService.GetLocalizedString("WellbeingNormeVan_Calories_Burned_Info_Title"),
                                                           doesUserHeightExist ? LocalizationService.GetLocalizedString("WellbeingNormeVan_Calories_Burned_Info_Content1") : LocalizationService.GetLocalizedString("WellbeingNormeVan_Calories_Burned_Info_Content2"));
                    break;
                default:
                    throw new InvalidEnumArgumentException(nameof(infoPopupType), (int) infoPopupType, typeof(InfoPopupType));
            }
        }
    }
}
