/*
 * Reads three stored long-term activity values from the configuration service and exposes them as
 * read-only properties for a debug page. Each value is read only when Initialize runs, and nothing
 * refreshes it afterwards, so the page shows the stored state as it was at that moment. The
 * private setters go through the base's SetValue.
 */
using System.Threading.Tasks;
using Component.Contracts;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.Data.Processing.ViewModels.DebugPages
{
    /// <summary>
    /// Debug view model of the stored long-term activity: the device's total, the part already
    /// caught up by stored packages and the last missing activity.
    /// </summary>
    public class LongTermActivityDebugPageViewModel : ViewModelBase
    {
        /// <summary>
        /// The only dependency; it is used only inside Initialize.
        /// </summary>
        private readonly IConfigurationService _configurationService;
        private MissingActivity _missingLongTermActivity;
        private LongTermActivity _catchedUpLongTermActivity;
        private LongTermActivity _totalLongTermActivity;

        public LongTermActivityDebugPageViewModel(IUiThreadService uiThreadService, IConfigurationService configurationService) : base(uiThreadService)
        {
            _configurationService = configurationService;
        }

        public MissingActivity MissingLongTermActivity
        {
            get => _missingLongTermActivity;
            private set => SetValue(ref _missingLongTermActivity, value);
        }

        public LongTermActivity CatchedUpLongTermActivity
        {
            get => _catchedUpLongTermActivity;
            private set => SetValue(ref _catchedUpLongTermActivity, value);
        }

        public LongTermActivity TotalLongTermActivity
        {
            get => _totalLongTermActivity;
            private set => SetValue(ref _totalLongTermActivity, value);
        }

        public override async Task Initialize()
        {
            // The three reads are awaited one after another, so each property is set as soon as
            // its own value arrives, and a read that throws leaves the later properties unset.
            MissingLongTermActivity = await _configurationService.GetConfiguration(ConfigurationKeys.MissingLongTermActivity);
            CatchedUpLongTermActivity = await _configurationService.GetConfiguration(ConfigurationKeys.CatchedUpLongTermActivity);
            TotalLongTermActivity = await _configurationService.GetConfiguration(ConfigurationKeys.TotalLongTermActivity);
        }
    }
}
