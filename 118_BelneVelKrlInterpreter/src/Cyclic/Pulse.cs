/*
 * Holds one timed signal pulse. Start arms a one-shot timer for TimeSpan. When the timer fires, or
 * when ExecuteImmidiate is called, the timer is released and the owner's callback is invoked with
 * this pulse. Discard only releases the timer, so the callback never runs and the signal keeps its
 * state.
 */
using System;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Cyclic
{
    internal class Pulse : IPulse
    {
        private readonly Action<Pulse> onPulseTimeReached;
        private System.Threading.Timer timer;

        public Pulse(IMemoryValue signal, bool state, TimeSpan timeSpan, Action<Pulse> onPulseTimeReached)
        {
            this.onPulseTimeReached = onPulseTimeReached ?? throw new ArgumentNullException(nameof(onPulseTimeReached));

            Signal = signal ?? throw new ArgumentNullException(nameof(signal));
            State = state;
            TimeSpan = timeSpan;
        }

        public bool State { get; }

        public TimeSpan TimeSpan { get; }

        public string Name => Signal.Name;

        public IMemoryValue Signal { get; }

        public void Start()
        {
            // An infinite period makes the timer fire only once, and until Start is called no
            // callback is scheduled.
            timer = new System.Threading.Timer(OnTimerCompleted, null, TimeSpan, System.Threading.Timeout.InfiniteTimeSpan);
        }

        public void ExecuteImmidiate()
        {
            timer?.Dispose();
            timer = null;
            // The callback runs synchronously on the caller's thread, even if Start was never
            // called.
            onPulseTimeReached(this);
        }

        public void Discard()
        {
            timer?.Dispose();
            timer = null;
        }

        private void OnTimerCompleted(object state)
        {
            timer?.Dispose();
            timer = null;
            onPulseTimeReached(this);
        }
    }
}
