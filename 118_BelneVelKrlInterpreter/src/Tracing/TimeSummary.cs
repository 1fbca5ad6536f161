/*
 * Pairs an interpreter time with a motion time as an immutable value and provides arithmetic over
 * both parts. The operators and Add/Subtract either combine two summaries part by part or shift
 * only the interpretation part by an InterpreterTimeSpan, while AddMotionTime and
 * SubstractMotionTime shift only the motion part. Every operation returns a new value, and
 * equality, hashing and the operators all go through Equals(TimeSummary), which compares both
 * parts.
 */
using System;
using System.Globalization;

// ReSharper disable once CheckNamespace
namespace BelneVel.KrlInterpreter.Tracing
{
	/// <summary>
	/// TimeSummary contains all time information (interpretation time and motion time) of a breakpoint entry
	/// </summary>
	public readonly struct TimeSummary : IEquatable<TimeSummary>
	{
		/// <summary>
		/// This field is never assigned, so it holds the struct's default value, with both parts at
		/// their type defaults.
		/// </summary>
		public static readonly TimeSummary Zero;

		#region Constructor

		public TimeSummary(InterpreterTimeSpan interpretation, TimeSpan motionTime)
		{
			Interpretation = interpretation;
			MotionTime = motionTime;
		}

		#endregion

		public bool Equals(TimeSummary other)
		{
			return Interpretation.Equals(other.Interpretation) && MotionTime.Equals(other.MotionTime);
		}

		public InterpreterTimeSpan Interpretation
		{
			get;
		}

		public TimeSpan MotionTime
		{
			get;
		}

		public static TimeSummary operator -(TimeSummary t1, TimeSummary t2)
		{
			return t1.Subtract(t2);
		}

		public static TimeSummary operator +(TimeSummary t1, TimeSummary t2)
		{
			return t1.Add(t2);
		}

		/// <summary>
		/// Only the interpretation part changes; MotionTime is carried over unchanged.
		/// </summary>
		public static TimeSummary operator -(TimeSummary t1, InterpreterTimeSpan t2)
		{
			return t1.Subtract(t2);
		}

		public static TimeSummary operator +(TimeSummary t1, InterpreterTimeSpan t2)
		{
			return t1.Add(t2);
		}

		public static bool operator ==(TimeSummary left, TimeSummary right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(TimeSummary left, TimeSummary right)
		{
			return !left.Equals(right);
		}

		public override bool Equals(object obj)
		{
			if (obj is TimeSummary)
			{
				var time = (TimeSummary) obj;
				return Equals(time);
			}

			return false;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Multiplying by 397 before the XOR stops equal parts from cancelling to zero and
				// makes the order of the parts matter; unchecked lets the product wrap instead of
				// throwing.
				return (Interpretation.GetHashCode()*397) ^ MotionTime.GetHashCode();
			}
		}

		public TimeSummary Subtract(TimeSummary ts)
		{
			return new TimeSummary(Interpretation - ts.Interpretation, MotionTime - ts.MotionTime);
		}

		public TimeSummary Subtract(InterpreterTimeSpan interpreterTime)
		{
			return new TimeSummary(Interpretation - interpreterTime, MotionTime);
		}

		public TimeSummary Add(TimeSummary ts)
		{
			return new TimeSummary(Interpretation + ts.Interpretation, MotionTime + ts.MotionTime);
		}

		public TimeSummary Add(InterpreterTimeSpan interpreterTime)
		{
			return new TimeSummary(Interpretation + interpreterTime, MotionTime);
		}

		public TimeSummary SubstractMotionTime(TimeSpan motionTime)
		{
			return new TimeSummary(Interpretation, MotionTime - motionTime);
		}

		public TimeSummary AddMotionTime(TimeSpan motionTime)
		{
			return new TimeSummary(Interpretation, MotionTime + motionTime);
		}

		public override string ToString()
		{
			// Motion time is printed in milliseconds with three decimals using invariant culture,
			// so 1.5 ms appears as 1.500 whatever the machine's locale.
			return string.Format("Interpretation: {0}, MotionTime: {1} ms", Interpretation,
				MotionTime.TotalMilliseconds.ToString("0.000", CultureInfo.InvariantCulture));
		}
	}
}
