/*
 * Turns the worker thread into a fixed-period loop: Boot first, then Tick calls spaced Periodicy
 * milliseconds apart, measured from the start of each tick, then ShutDown once the loop ends.
 * Exceptions from Tick and from Overrun handlers are swallowed, so the loop keeps going. Stop
 * clears KeepRunning and interrupts the sleep, so the loop exits after the current tick.
 */
using System;
using System.Threading;

namespace BelneVel.Dtms.Base.HelperClasses
{
    public abstract class PeriodicBackgroundWorkerBase : BackgroundWorkerBase
    {
        protected abstract void Tick();

        public int Periodicy { get; private set; }

        protected PeriodicBackgroundWorkerBase(int periodicy)
        {
            // A positive period also keeps the overrun modulo from dividing by zero.
            if (periodicy <= 0)
                throw new ArgumentException("periodicy <= 0");

            Periodicy = periodicy;
        }

        public event EventHandler Overrun;

        public bool KeepRunning { get; set; }

        protected sealed override void Execute()
        {
            KeepRunning = true;

            Boot();

            while (KeepRunning)
            {
                var tickStarted = DateTime.Now.Ticks;

                try
                {
                    Tick();
                }
                catch (Exception)
                {
                }

                // Time left in this period: with Periodicy 100 and a 30 ms tick, this is 70.
                var millisecondsToWait = (int)((Periodicy * TimeSpan.TicksPerMillisecond + tickStarted - DateTime.Now.Ticks) / TimeSpan.TicksPerMillisecond);

                if (millisecondsToWait < 0)
                {
                    if (Overrun != null)
                    {
                        try
                        {
                            Overrun(this, System.EventArgs.Empty);
                        }
                        catch (Exception)
                        {}
                    }
                    // After an overrun, the wait moves to the next period boundary counted from
                    // tickStarted. A 250 ms tick gives -150, then -150 % 100 = -50, plus 100 = 50,
                    // so the next tick starts at 300 ms.
                    millisecondsToWait = (int)(((Periodicy * TimeSpan.TicksPerMillisecond + tickStarted - DateTime.Now.Ticks) / TimeSpan.TicksPerMillisecond) % Periodicy) + Periodicy;
                }

                try
                {
                    if (KeepRunning) Thread.Sleep( millisecondsToWait );
                } 
                catch (ThreadInterruptedException) {}
            }

            ShutDown();
        }

        protected virtual void Boot() {}

        protected virtual void ShutDown() {}

        protected sealed override void Interrupt()
        {
            KeepRunning = false;
            Thread.Interrupt();
        }
    }
}
