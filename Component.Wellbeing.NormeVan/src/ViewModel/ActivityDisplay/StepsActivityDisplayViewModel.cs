/*
 * Shows a step count as a plain invariant-culture number string, in the same way for goal, history
 * and overview.
 */
using Component.Contracts;
using System.Globalization;

namespace Component.Wellbeing.NormeVan.ViewModel.ActivityDisplay
{
    public class StepsActivityDisplayViewModel : ActivitySumDisplayViewModel<int>
    {
        private string _activity;
        public string Activity
        {
            get => _activity;
            // Also notifies ActivityAsString, because that property only forwards Activity and
            // raises no notification of its own.
            set { SetValue(ref _activity, value); OnPropertyChanged(nameof(ActivityAsString)); }
        }

        public StepsActivityDisplayViewModel(IUiThreadService uiThreadService) : base(uiThreadService)
        {
        }

        public override string ActivityAsString => Activity;

        public override void UpdateForGoal(int activity)
        {
            // Invariant formatting gives 12345 without group separators, whatever the user's
            // culture.
            Activity = activity.ToString(CultureInfo.InvariantCulture);
        }

        public override void UpdateForHistory(int activity)
        {
            Activity = activity.ToString(CultureInfo.InvariantCulture);
        }

        public override void UpdateForOverview(int activity)
        {
            Activity = activity.ToString(CultureInfo.InvariantCulture);
        }
    }
}
