/*
 * Backs a debug page that shows and edits stored sync-reminder settings: the time of the latest
 * fit packet, the days since the previous sync, the missed operation hours and the hours for which
 * the popup was shown. Initialize reads each value from the configuration service into bindable
 * properties and raises PropertyChanged so the page updates. SaveCommand writes the values back
 * and navigates back. Initialize should finish before a save, because until then the fields hold
 * defaults (DateTime.MinValue and zeros) and saving would store those.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Wellbeing.Contracts;

namespace Component.Wellbeing.Data.Processing.ViewModels.DebugPages
{
    public class SyncReminderDebugPageViewModel : INotifyPropertyChanged
    {
        private readonly IConfigurationService _configurationService;
        private readonly INavigationService _navigationService;
        /// <summary>
        /// The stored timestamp is edited in two parts: this field holds the date at midnight, and
        /// the next field holds the time of day.
        /// </summary>
        private DateTime _latestFitPacketReceived;
        private TimeSpan _latestFitPacketReceivedTimeSpan;
        private double _elapsedDaysSincePreviousSync;
        private double _missedOperationTimeHours;
        private double _popupShownForMissedOperationTimeHours;

        public DateTime LatestFitPacketReceived
        {
            get => _latestFitPacketReceived;
            set
            {
                _latestFitPacketReceived = value;
                OnPropertyChanged(nameof(LatestFitPacketReceived));
            }
        }

        public double ElapsedDaysSincePreviousSync
        {
            get => _elapsedDaysSincePreviousSync;
            set
            {
                _elapsedDaysSincePreviousSync = value;
                OnPropertyChanged(nameof(ElapsedDaysSincePreviousSync));
            }
        }

        public TimeSpan LatestFitPacketReceivedTimeSpan
        {
            get => _latestFitPacketReceivedTimeSpan;
            set
            {
                _latestFitPacketReceivedTimeSpan = value;
                OnPropertyChanged(nameof(LatestFitPacketReceivedTimeSpan));
            }
        }

        public double MissedOperationTimeHours
        {
            get => _missedOperationTimeHours;
            set
            {
                _missedOperationTimeHours = value;
                OnPropertyChanged(nameof(MissedOperationTimeHours));
            }
        }

        public double PopupShownForMissedOperationTimeHours
        {
            get => _popupShownForMissedOperationTimeHours;
            set
            {
                _popupShownForMissedOperationTimeHours = value;
                OnPropertyChanged(nameof(PopupShownForMissedOperationTimeHours));
            }
        }

        public IAsyncCommand SaveCommand { get; }

        public SyncReminderDebugPageViewModel(IConfigurationService configurationService, INavigationService navigationService)
        {
            _configurationService = configurationService;
            _navigationService = navigationService;

            // Writes the four values one after another, awaiting each before the next, and goes
            // back to the previous page only after all of them finish. An exception from a write
            // stops the remaining writes and skips navigation.
            SaveCommand = new AsyncCommand(async delegate
                                 {
                                     // Joins the two edited parts again. For example, a midnight
                                     // date plus a 14:30 TimeSpan gives 14:30 on that day, which
                                     // is then labelled Utc without shifting the clock value.
                                     var concatenatedLatestFitPackageDate = DateTime.SpecifyKind(_latestFitPacketReceived + _latestFitPacketReceivedTimeSpan,DateTimeKind.Utc);
                                     var newElapsedDaysSincePreviousSync = Convert.ToDouble(_elapsedDaysSincePreviousSync);
                                     var newMissedOperationTimeHours = Convert.ToDouble(_missedOperationTimeHours);
                                     var newPopupShownForMissedOperationTimeHours = Convert.ToDouble(_popupShownForMissedOperationTimeHours);
                                     
                                     await _configurationService.SetConfiguration(ConfigurationKeys.LatestFitPackageReceived, concatenatedLatestFitPackageDate);
                                     await _configurationService.SetConfiguration(ConfigurationKeys.ElapsedDaysSincePreviousSync, newElapsedDaysSincePreviousSync);
                                     await _configurationService.SetConfiguration(ConfigurationKeys.MissedOperationTimeHours, newMissedOperationTimeHours);
                                     // This setting uses a key from ConsumedConfigurationKeys
                                     // rather than ConfigurationKeys, matching the key that
                                     // Initialize reads it from.
                                     await _configurationService.SetConfiguration(ConsumedConfigurationKeys.PopupShownForMissedOperationTimeHours, newPopupShownForMissedOperationTimeHours);
                                     
                                     await _navigationService.GoBackAsync();
                                 }, null);
        }

        public async Task Initialize()
        {
            var latestFitPacket = await _configurationService.GetConfiguration<DateTime>(ConfigurationKeys.LatestFitPackageReceived);
            // Splitting the value with Date and TimeOfDay reverses the sum in SaveCommand, so an
            // unedited round trip stores the same clock value.
            LatestFitPacketReceived = latestFitPacket.Date;
            LatestFitPacketReceivedTimeSpan = latestFitPacket.TimeOfDay;

            ElapsedDaysSincePreviousSync = await _configurationService.GetConfiguration<double>(ConfigurationKeys.ElapsedDaysSincePreviousSync);
            MissedOperationTimeHours = await _configurationService.GetConfiguration<double>(ConfigurationKeys.MissedOperationTimeHours);
            
            PopupShownForMissedOperationTimeHours = await _configurationService.GetConfiguration<double>(ConsumedConfigurationKeys.PopupShownForMissedOperationTimeHours);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The setters pass their own names explicitly. The CallerMemberName default fills in the
        /// name when this is called from a property without an argument.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
