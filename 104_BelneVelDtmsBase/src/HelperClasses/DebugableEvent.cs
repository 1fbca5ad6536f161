/*
 * Wraps an EventWaitHandle that the two factory methods create in auto-reset or manual-reset mode,
 * and offers waits with a timeout in milliseconds or as a TimeSpan, plus Set and Reset.
 */
using System.Threading;

namespace BelneVel.Dtms.Base.HelperClasses
{
    public class DebugableEvent
    {
        private readonly EventWaitHandle EventWaitHandle;
        private readonly string Name;

        private DebugableEvent(bool initialState, string name, EventResetMode resetMode)
        {
            EventWaitHandle = new EventWaitHandle(initialState, resetMode);
            Name = name;
        }

        public static DebugableEvent CreateAutoResetEvent(bool initialState, string name)
        {
            return new DebugableEvent(initialState, name, EventResetMode.AutoReset);
        }

        public static DebugableEvent CreateManualResetEvent(bool initialState, string name)
        {
            return new DebugableEvent(initialState, name, EventResetMode.ManualReset);
        }

        public bool WaitOne(System.TimeSpan timespan)
        {
            var milliseconds = (long)timespan.TotalMilliseconds;
            // A timeout below -1 becomes 0 and one above int.MaxValue is capped, so -5 ms tests
            // the state once and returns at once, while -1 still waits forever.
            return WaitOne(milliseconds < -1 ? 0 : (int)System.Math.Min(milliseconds, int.MaxValue));
        }

        public bool WaitOne()
        {
            // -1 is the infinite timeout of WaitOne.
            return WaitOne(-1);
        }

        public bool WaitOne(int timeoutInMilliseconds)
        {
            return EventWaitHandle.WaitOne(timeoutInMilliseconds);
        }

        public bool Set()
        {
            return EventWaitHandle.Set();
        }

        public bool Reset()
        {
            return EventWaitHandle.Reset();
        }
    }
}
