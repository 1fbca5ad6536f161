/*
 * Running statistics for wait times, with the same shape as TimerSummary. Only the Total of each
 * calculated time is kept, as the current simulated time and in its average, so the five-part
 * breakdown is not kept.
 */
namespace LanviTix.ProgrammingCore.Debugging.Timers
{
    using System;
    using BelneVel.KrlInterpreter.Tracing;

    public class WaitTimeSummary : ICloneable
    {
        public WaitTimeSummary()
        {
            this.HitCount = 0;
            this.SimulatedTime = new TimeSpanAverage();
            this.CurrentSimulatedTime = TimeSpan.Zero;
            this.InterpreterTime = new TimeSpanAverage();
            this.CurrentInterpreterTime = TimeSpan.Zero;
        }

        /// <summary>
        /// The parameters alternate between an average and its matching current value: simulated
        /// first, then interpreter.
        /// </summary>
        public WaitTimeSummary(
            int hitCount,
            TimeSpanAverage simulatedTime,
            TimeSpan currentSimulatedTime,
            TimeSpanAverage interpreterTime,
            TimeSpan currentInterpreterTime)
        {
            this.HitCount = hitCount;
            this.SimulatedTime = simulatedTime;
            this.CurrentSimulatedTime = currentSimulatedTime;
            this.InterpreterTime = interpreterTime;
            this.CurrentInterpreterTime = currentInterpreterTime;
        }

        public static readonly WaitTimeSummary Empty = new WaitTimeSummary();

        public int HitCount { get; private set; }

        public TimeSpanAverage SimulatedTime { get; }

        public TimeSpan CurrentSimulatedTime { get; private set; }

        public TimeSpanAverage InterpreterTime { get; }

        public TimeSpan CurrentInterpreterTime { get; private set; }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// For example, a pair with calculated Total 3s and interpreter time 2s adds one hit, makes
        /// 3s and 2s the current values, and feeds them into the two averages.
        /// </summary>
        public void Update(TimePair timePair)
        {
            this.HitCount += 1;
            this.CurrentSimulatedTime = timePair.CalculatedTime.Total;
            this.CurrentInterpreterTime = timePair.InterpreterTime;
            this.SimulatedTime.Update(timePair.CalculatedTime.Total);
            this.InterpreterTime.Update(timePair.InterpreterTime);
        }

        public WaitTimeSummary Clone()
        {
            // Builds the copy through the five-argument constructor, passing each average next to
            // its matching current value.
            return new WaitTimeSummary(this.HitCount, this.SimulatedTime, this.CurrentSimulatedTime, this.InterpreterTime, this.CurrentInterpreterTime);
        }
    }
}
