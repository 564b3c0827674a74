/*
 * Delays an action by a fixed number of milliseconds; each Trigger disposes the pending timer, so
 * a burst of calls schedules only the latest action, on a thread-pool thread.
 */
using System;
using System.Threading;

namespace WinApp.Helpers
{
    public class Debounce
    {
        private readonly int _delay;
        private Timer _debounceTimer;

        public Debounce(int delay)
        {
            _delay = delay;
        }

        public void Trigger(Action action)
        {
            _debounceTimer?.Dispose();
            _debounceTimer = null;
            _debounceTimer = new Timer(o => action(), null, _delay, Timeout.Infinite);
        }
    }
}
