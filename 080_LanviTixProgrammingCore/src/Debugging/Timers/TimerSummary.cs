/*
 * Running statistics for one timer: a hit count, the latest calculated and interpreter times, and
 * their averages held in TimeSpanAverage objects. Each Update takes one TimePair.
 * CurrentCalculatedTime keeps the full five-part breakdown, but only its Total is fed into the
 * calculated average.
 */
namespace LanviTix.ProgrammingCore.Debugging.Timers
{
    using System;
    using BelneVel.KrlInterpreter.Tracing;

    public class TimerSummary : ICloneable
    {
        public TimerSummary()
        {
            this.HitCount = 0;
            this.CurrentCalculatedTime = CalculatedTimeSpan.Zero;
            this.CurrentInterpreterTime = TimeSpan.Zero;
            this.InterpreterTime = new TimeSpanAverage();
            this.CalculatedTime = new TimeSpanAverage();
        }

        /// <summary>
        /// The simulatedTime argument becomes the CalculatedTime average.
        /// </summary>
        public TimerSummary(
            int hitCount,
            TimeSpanAverage simulatedTime,
            CalculatedTimeSpan currentCalculatedTime,
            TimeSpanAverage interpreterTime,
            TimeSpan currentInterpreterTime)
        {
            this.HitCount = hitCount;
            this.CurrentCalculatedTime = currentCalculatedTime;
            this.CurrentInterpreterTime = currentInterpreterTime;
            this.InterpreterTime = interpreterTime;
            this.CalculatedTime = simulatedTime;
        }

        public static readonly TimerSummary Empty = new TimerSummary();

        public int HitCount { get; private set; }

        public CalculatedTimeSpan CurrentCalculatedTime { get; private set; }

        public TimeSpan CurrentInterpreterTime { get; private set; }

        public TimeSpanAverage InterpreterTime { get; }

        public TimeSpanAverage CalculatedTime { get; }

        /// <summary>
        /// The explicit ICloneable member forwards to the typed Clone, so callers holding a
        /// TimerSummary get the concrete type without a cast.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// For example, on a fresh summary, a pair with calculated Total 4s and interpreter time 1s
        /// sets HitCount to 1 and feeds 4s and 1s into the two averages.
        /// </summary>
        public void Update(TimePair timePair)
        {
            this.HitCount += 1;
            this.CurrentCalculatedTime = timePair.CalculatedTime;
            this.CurrentInterpreterTime = timePair.InterpreterTime;
            this.CalculatedTime.Update(timePair.CalculatedTime.Total);
            this.InterpreterTime.Update(timePair.InterpreterTime);
        }

        public TimerSummary Clone()
        {
            // Passes the averages in the order the constructor expects: calculated average,
            // current breakdown, interpreter average, current interpreter time.
            return new TimerSummary(this.HitCount, this.CalculatedTime, this.CurrentCalculatedTime, this.InterpreterTime, this.CurrentInterpreterTime);
        }
    }
}
