// Stand-in for the phone's clock and its timers: the real time plus the time the host lets pass
// at once (Advance, as if the phone had lain in a pocket); a running timer whose interval passed
// meanwhile fires once, on the thread that advances the clock.
using System;
using System.Collections.Generic;
using System.Timers;
using Component.Contracts;

namespace Phone.Platform
{
    public class PhoneClock : IDateTimeProvider, ITimerFactory
    {
        private readonly List<PhoneTimer> _timers = new List<PhoneTimer>();
        private TimeSpan _offset;

        public DateTime Now => DateTime.Now + _offset;

        public DateTime UtcNow => DateTime.UtcNow + _offset;

        public Component.Contracts.ITimer GetTimer()
        {
            var timer = new PhoneTimer(this);
            lock (_timers)
            {
                _timers.Add(timer);
            }
            return timer;
        }

        public void Advance(TimeSpan time)
        {
            _offset += time;
            PhoneTimer[] timers;
            lock (_timers)
            {
                timers = _timers.ToArray();
            }
            foreach (var timer in timers)
            {
                timer.FireIfDue();
            }
        }

        private sealed class PhoneTimer : Component.Contracts.ITimer
        {
            private readonly Timer _timer = new Timer();
            private readonly PhoneClock _clock;
            private DateTime _due;

            public PhoneTimer(PhoneClock clock)
            {
                _clock = clock;
                _timer.Elapsed += (sender, args) => Fire();
            }

            public event ElapsedEventHandler Elapsed;

            public bool AutoReset { get => _timer.AutoReset; set => _timer.AutoReset = value; }

            public double Interval { get => _timer.Interval; set => _timer.Interval = value; }

            public void Start()
            {
                _due = _clock.UtcNow.AddMilliseconds(Interval);
                _timer.Start();
            }

            public void Stop() => _timer.Stop();

            public void FireIfDue()
            {
                if (!_timer.Enabled || _clock.UtcNow < _due)
                {
                    return;
                }
                // The real timer starts its interval anew from now.
                _timer.Stop();
                if (AutoReset)
                {
                    _timer.Start();
                }
                Fire();
            }

            private void Fire()
            {
                _due = _clock.UtcNow.AddMilliseconds(Interval);
                Elapsed?.Invoke(this, new ElapsedEventArgs(_clock.Now));
            }
        }
    }
}
