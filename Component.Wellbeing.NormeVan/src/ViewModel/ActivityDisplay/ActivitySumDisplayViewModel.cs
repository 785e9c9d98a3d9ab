/*
 * Abstract base for view models that show a summed activity value of type T, with separate update
 * methods for the overview, goal and history views.
 */
using Component.Contracts;
using Component.Wellbeing.NormeVan.Helper;

namespace Component.Wellbeing.NormeVan.ViewModel.ActivityDisplay;

public abstract class ActivitySumDisplayViewModel<T> : ViewModelBase
{
    public abstract string ActivityAsString { get; }

    public abstract void UpdateForOverview(T activity);
    public abstract void UpdateForGoal(T activity);
    public abstract void UpdateForHistory(T activity);

    protected ActivitySumDisplayViewModel(IUiThreadService uiThreadService)
        : base(uiThreadService)
    {
    }
}
