/*
 * Immutable value holding how long an interpreter spent interpreting and in each of three kinds of
 * wait. It supports component-wise arithmetic and equality and produces a summary string of the
 * total and the wait shares. InterpreterStopwatch.Elapsed produces it, and subtracting two
 * readings gives the time spent between them.
 */
using System;
using System.Globalization;

namespace BelneVel.KrlInterpreter.Tracing
{
    public readonly struct InterpreterTimeSpan : IEquatable<InterpreterTimeSpan>
    {
        /// <summary>
        /// Same as the default value: all four components are zero.
        /// </summary>
        public static readonly InterpreterTimeSpan Zero = new InterpreterTimeSpan();

        public InterpreterTimeSpan(TimeSpan interpretation, TimeSpan motionWait, TimeSpan signalWait, TimeSpan timeSpanWait)
        {
            Interpretation = interpretation;
            MotionWait = motionWait;
            SignalWait = signalWait;
            TimeSpanWait = timeSpanWait;
        }

        public bool Equals(InterpreterTimeSpan other)
        {
            // Equal only when all four components match. Two values with the same Total but a
            // different split are not equal.
            return Interpretation.Equals(other.Interpretation) && MotionWait.Equals(other.MotionWait) &&
                   SignalWait.Equals(other.SignalWait) && TimeSpanWait.Equals(other.TimeSpanWait);
        }
        
        public TimeSpan Interpretation { get; }
        public TimeSpan MotionWait { get; }
        public TimeSpan SignalWait { get; }
        public TimeSpan TimeSpanWait { get; }

        /// <summary>
        /// Example: 6 ms interpreting plus 2 ms motion wait plus 2 ms signal wait plus 0 ms
        /// time-span wait gives 10 ms.
        /// </summary>
        public TimeSpan Total
        {
            get { return Interpretation + MotionWait + SignalWait + TimeSpanWait; }
        }

        public static bool operator ==(InterpreterTimeSpan left, InterpreterTimeSpan right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(InterpreterTimeSpan left, InterpreterTimeSpan right)
        {
            return !left.Equals(right);
        }

        public static InterpreterTimeSpan operator -(InterpreterTimeSpan t1, InterpreterTimeSpan t2)
        {
            return t1.Subtract(t2);
        }

        public static InterpreterTimeSpan operator +(InterpreterTimeSpan t1, InterpreterTimeSpan t2)
        {
            return t1.Add(t2);
        }
        
        public override bool Equals(object obj)
        {
            if (!(obj is InterpreterTimeSpan other)) return false;
            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Each step multiplies the running hash by 397 and XORs in the next component, so the
            // component order matters. unchecked lets the product wrap instead of throwing under
            // checked arithmetic.
            unchecked
            {
                var hashCode = Interpretation.GetHashCode();
                hashCode = (hashCode * 397) ^ MotionWait.GetHashCode();
                hashCode = (hashCode * 397) ^ SignalWait.GetHashCode();
                hashCode = (hashCode * 397) ^ TimeSpanWait.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Works component by component, so a component becomes negative wherever ts is larger. An
        /// earlier reading minus a later one gives negative parts.
        /// </summary>
        public InterpreterTimeSpan Subtract(InterpreterTimeSpan ts)
        {
            var interpretation = Interpretation - ts.Interpretation;
            var motionWait = MotionWait - ts.MotionWait;
            var signalWait = SignalWait - ts.SignalWait;
            var timeSpanWait = TimeSpanWait - ts.TimeSpanWait;

            var time = new InterpreterTimeSpan(interpretation, motionWait, signalWait, timeSpanWait);

            return time;
        }
        
        public InterpreterTimeSpan Add(InterpreterTimeSpan ts)
        {
            var interpretation = Interpretation + ts.Interpretation;
            var motionWait = MotionWait + ts.MotionWait;
            var signalWait = SignalWait + ts.SignalWait;
            var timeSpanWait = TimeSpanWait + ts.TimeSpanWait;
            
            var time = new InterpreterTimeSpan(interpretation, motionWait, signalWait, timeSpanWait);
            
            return time;
        }
        
        public override string ToString()
        {
            // Interpretation has no share printed; it is whatever remains of 100 percent.
            var percentMotionWait = GetPercentMotionWait().ToString("0.0##", CultureInfo.InvariantCulture);
            var percentSignalWait = GetPercentSignalWait().ToString("0.0##", CultureInfo.InvariantCulture);
            var percentTimeSpanWait = GetPercentTimeSpanWait().ToString("0.0##", CultureInfo.InvariantCulture);

            // For the 10 ms example above this gives "10.000 ms (20.0% Motion Wait) (20.0% WAIT
            // FOR) (0.0% WAIT SEC)".
            return Total.TotalMilliseconds.ToString("0.000", CultureInfo.InvariantCulture) + " ms" +
                   " (" + percentMotionWait + "% Motion Wait)" +
                   " (" + percentSignalWait + "% WAIT FOR)" +
                   " (" + percentTimeSpanWait + "% WAIT SEC)"
                   ;
        }

        public double GetPercentMotionWait()
        {
            // With Total at zero the division would give NaN or infinity, so 0 is returned
            // instead. The other two percentage methods guard the same way.
            if (Total.Ticks == 0)
                return 0;

            return MotionWait.Ticks / (double)Total.Ticks * 100;
        }
        
        public double GetPercentSignalWait()
        {
            if (Total.Ticks == 0)
                return 0;

            return SignalWait.Ticks / (double)Total.Ticks * 100;
        }

        public double GetPercentTimeSpanWait()
        {
            if (Total.Ticks == 0)
                return 0;

            return TimeSpanWait.Ticks / (double)Total.Ticks * 100;
        }
    }
}
