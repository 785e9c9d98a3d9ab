/*
 * Keeps a FeatureStatus for a hearing system feature and raises StatusChanged each time a derived
 * class assigns it. Adding a handler replays the current status to that handler at once, so a late
 * subscriber still learns the present state. Derived classes implement Refresh and set Status
 * through the protected setter.
 */
using System;
using System.Threading.Tasks;
using Component.Contracts.Models;

namespace Component.Wellbeing.Data.DeviceReadout.Models
{
    public abstract class BaseHearingSystemFeature : IHearingSystemFeature
    {
        private EventHandler<FeatureStatusChangedEventArgs> _statusChangedHandler;
        private FeatureStatus _status;
        public abstract Task Refresh();

        public FeatureStatus Status
        {
            get => _status;
            // Each assignment raises the event, even when the value is unchanged.
            protected set
            {
                _status = value;
                OnStatusChanged(new FeatureStatusChangedEventArgs {Status = _status});
            }
        }

        public event EventHandler<FeatureStatusChangedEventArgs> StatusChanged
        {
            add
            {
                _statusChangedHandler += value;
                value?.Invoke(this, new FeatureStatusChangedEventArgs {Status = Status});
            }
            remove => _statusChangedHandler -= value;
        }

        protected void OnStatusChanged(FeatureStatusChangedEventArgs args)
        {
            _statusChangedHandler?.Invoke(this, args);
        }
    }
}
