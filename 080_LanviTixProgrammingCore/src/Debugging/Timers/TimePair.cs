/*
 * Pairs a calculated time breakdown with a separately measured interpreter TimeSpan.
 * TimerSummary.Update and WaitTimeSummary.Update take one pair per hit. Equality requires both
 * halves to match, including every part of the calculated breakdown.
 */
namespace LanviTix.ProgrammingCore.Debugging.Timers
{
    using System;

    public readonly struct TimePair : IEquatable<TimePair>
    {
        /// <summary>
        /// Built from two zero values, so it equals default(TimePair).
        /// </summary>
        public static readonly TimePair Zero = new TimePair(CalculatedTimeSpan.Zero, TimeSpan.Zero);

        public TimePair(CalculatedTimeSpan calculatedTime, TimeSpan interpreterTime)
        {
            this.CalculatedTime = calculatedTime;
            this.InterpreterTime = interpreterTime;
        }

        public CalculatedTimeSpan CalculatedTime { get; }

        public TimeSpan InterpreterTime { get; }

        public static bool operator ==(TimePair left, TimePair right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(TimePair left, TimePair right)
        {
            return !left.Equals(right);
        }

        public bool Equals(TimePair other)
        {
            return this.CalculatedTime.Equals(other.CalculatedTime) && this.InterpreterTime.Equals(other.InterpreterTime);
        }

        public override bool Equals(object obj)
        {
            return obj is TimePair pair && this.Equals(pair);
        }

        public override int GetHashCode()
        {
            // Multiplies the calculated hash by 397 before XOR-ing in the interpreter hash, so
            // swapping which half holds a value usually changes the result.
            return (this.CalculatedTime.GetHashCode() * 397) ^ this.InterpreterTime.GetHashCode();
        }

        public override string ToString()
        {
            return $"CalculatedTime: {this.CalculatedTime}, InterpreterTime: {this.InterpreterTime}";
        }
    }
}
