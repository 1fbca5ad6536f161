/*
 * Keeps a running count, total, minimum and maximum of the time spans passed to Update, either one
 * at a time or from a sequence given to the second constructor, and works out the mean from the
 * total and count when it is read.
 */
using System;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace BelneVel.KrlInterpreter.Tracing
{
	public class TimeSpanAverage
	{
		#region Constructor

		public TimeSpanAverage()
		{
			HitCount = 0;
			Time = TimeSpan.Zero;
			// Starting at the opposite extremes lets the first Update replace both values. Until
			// that first Update these placeholder values remain, which is why ToString prints only
			// the count when nothing has been added.
			Minimum = TimeSpan.MaxValue;
			Maximum = TimeSpan.MinValue;
		}

		public TimeSpanAverage(IEnumerable<TimeSpan> timeSpans) : this()
		{
			if (timeSpans == null)
			{
				throw new ArgumentNullException("timeSpans");
			}

			foreach (TimeSpan timeSpan in timeSpans)
			{
				Update(timeSpan);
			}
		}

		#endregion

		public int HitCount
		{
			get;
			private set;
		}

		public TimeSpan Time
		{
			get;
			private set;
		}

		public TimeSpan Average
		{
			get
			{
				if (HitCount != 0)
				{
					// Integer tick division truncates: 10 ticks over 3 hits gives 3 ticks.
					return new TimeSpan(Time.Ticks / HitCount);
				}

				return TimeSpan.Zero;
			}
		}

		public TimeSpan Minimum
		{
			get;
			private set;
		}

		public TimeSpan Maximum
		{
			get;
			private set;
		}

		public void Update(TimeSpan timeSpan)
		{
			HitCount++;

			Time += timeSpan;

			Minimum = Min(Minimum, timeSpan);
			Maximum = Max(Maximum, timeSpan);
		}

		public override string ToString()
		{
			if (HitCount == 0)
			{
				return string.Format("HitCount: {0}", HitCount);
			}

			return string.Format("HitCount: {0}, Average: {1}, Minimum: {2}, Maximum: {3}", HitCount, Average, Minimum,
				Maximum);
		}

		private static TimeSpan Max(TimeSpan value1, TimeSpan value2)
		{
			return value2 > value1 ? value2 : value1;
		}

		private static TimeSpan Min(TimeSpan value1, TimeSpan value2)
		{
			return value2 < value1 ? value2 : value1;
		}
	}
}
