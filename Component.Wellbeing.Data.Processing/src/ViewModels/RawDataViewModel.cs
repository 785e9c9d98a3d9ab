/*
 * Turns each wellbeing data update into a list with one RawDataPeriod per HistoricPeriod value,
 * holding that period's records for five activities. The list is built on the thread that raises
 * the event, and only the assignment to Activities is moved to the UI thread. Until the first
 * event, Activities is an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Component.Contracts;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Contracts.Models.WellbeingEventArgs;
using Component.Wellbeing.Contracts.Services;

namespace Component.Wellbeing.Data.Processing.ViewModels
{
    /// <summary>
    /// Debug view model of the calculated history: one entry per historic period with the records
    /// of each activity, renewed whenever the wellbeing data service sends new data.
    /// </summary>
    public class RawDataViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts as an empty list rather than null, so a bound list has something to show before
        /// the first update.
        /// </summary>
        private IList<RawDataPeriod> _activities = new List<RawDataPeriod>();

        public RawDataViewModel(IUiThreadService uiThreadService, IWellbeingDataService wellbeingDataService) : base(uiThreadService)
        {
            // The handler is never removed, so this view model receives updates for as long as the
            // data service keeps the subscription.
            wellbeingDataService.NewDataReceived += OnNewDataReceived;
        }

        public IList<RawDataPeriod> Activities
        {
            get => _activities;
            private set => SetValue(ref _activities, value);
        }

        private void OnNewDataReceived(object sender, NewDataReceivedEventArgs e)
        {
            // Enum.GetValues lists the periods in the order of their underlying values, so the
            // entries follow that order, and Name is each member's name as written in the enum.
            var activities = Enum.GetValues(typeof(HistoricPeriod)).Cast<HistoricPeriod>()
                .Select(period => new RawDataPeriod
                {
                    Name = period.ToString(),
                    WearingTime = e.WellbeingData.ForHistoricPeriod(period, Activity.Wearing),
                    ModerateMovement = e.WellbeingData.ForHistoricPeriod(period, Activity.ModerateMovement),
                    FastMovement = e.WellbeingData.ForHistoricPeriod(period, Activity.FastMovement),
                    Social = e.WellbeingData.ForHistoricPeriod(period, Activity.Social),
                    StepCounter = e.WellbeingData.ForHistoricPeriod(period, Activity.Steps),
                })
                .ToList();
            // A new list replaces the old one instead of being filled in place, so the setter
            // always receives a different reference.
            UiThreadService.ExecuteOnUiThread(() => Activities = activities);
        }
    }

    /// <summary>
    /// The records of one historic period, per activity.
    /// </summary>
    public class RawDataPeriod
    {
        public string Name { get; set; }

        public ICollection<ActivityRecord> WearingTime { get; set; }

        public ICollection<ActivityRecord> ModerateMovement { get; set; }

        public ICollection<ActivityRecord> FastMovement { get; set; }

        public ICollection<ActivityRecord> Social { get; set; }

        public ICollection<ActivityRecord> StepCounter { get; set; }
    }
}
