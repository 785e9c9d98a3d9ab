/*
 * Abstract base for view models that show a summed duration. It holds bindable strings for hours,
 * minutes, their totals and the unit abbreviations, plus three flags named after the form to show.
 * Every property setter goes through SetValue, and derived classes fill in the values using the
 * localization service exposed to them.
 */
using Component.Contracts;
using System;

namespace Component.Wellbeing.NormeVan.ViewModel.ActivityDisplay
{
    public abstract class TimeActivitySumDisplayViewModel : ActivitySumDisplayViewModel<TimeSpan>
    {
        private readonly ILocalizationService _localizationService;
        private string _hours;
        private string _minutes;
        private string _totalHours;
        private string _totalMinutes;
        private string _hoursAbbreviation;
        private string _minutesAbbreviation;
        /// <summary>
        /// The only display flag the constructor sets to true; the other two start as false.
        /// </summary>
        private bool _shouldShowTotalMinutes;
        private bool _shouldShowTotalHours;
        private bool _shouldShowHoursAndMinutes;

        /// <summary>
        /// Exposes the injected service to derived classes; this base class never calls it itself.
        /// </summary>
        protected ILocalizationService LocalizationService => _localizationService;

        public string Hours
        {
            get => _hours;
            set => SetValue(ref _hours, value);
        }

        public string Minutes
        {
            get => _minutes;
            set => SetValue(ref _minutes, value);
        }

        public string TotalHours
        {
            get => _totalHours;
            set => SetValue(ref _totalHours, value);
        }

        public string TotalMinutes
        {
            get => _totalMinutes;
            set => SetValue(ref _totalMinutes, value);
        }

        public string HoursAbbreviation
        {
            get => _hoursAbbreviation;
            set => SetValue(ref _hoursAbbreviation, value);
        }

        public string MinutesAbbreviation
        {
            get => _minutesAbbreviation;
            set => SetValue(ref _minutesAbbreviation, value);
        }

        public bool ShouldShowTotalMinutes
        {
            get => _shouldShowTotalMinutes;
            set => SetValue(ref _shouldShowTotalMinutes, value);
        }

        public bool ShouldShowTotalHours
        {
            get => _shouldShowTotalHours;
            set => SetValue(ref _shouldShowTotalHours, value);
        }

        public bool ShouldShowHoursAndMinutes
        {
            get => _shouldShowHoursAndMinutes;
            set => SetValue(ref _shouldShowHoursAndMinutes, value);
        }
        protected TimeActivitySumDisplayViewModel(IUiThreadService uiThreadService, ILocalizationService localizationService) : base(uiThreadService)
        {
            _localizationService = localizationService;

            // Starts in total minutes mode; the other two flags stay false until a derived class
            // changes them.
            ShouldShowTotalMinutes = true;
        }
    }
}
