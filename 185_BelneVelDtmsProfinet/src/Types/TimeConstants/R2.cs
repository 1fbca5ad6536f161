/*
 * Holds a 16-bit time constant as an integer that is reciprocal to its raw word: value = 0x4000 ×
 * SamplingTime / raw. Raw 0x4000 therefore means SamplingTime itself, and smaller raw words mean
 * larger values. SamplingTime is shared and static, and its setter resets both bounds for the
 * whole type without touching stored values. The conversion from ushort throws
 * ArgumentOutOfRangeException outside the bounds while MaxValue is nonzero, and the arithmetic
 * operators, Deserialize and Parse all pass through it.
 */
using System;
using System.Globalization;

namespace BelneVel.Dtms.Profinet.Types.TimeConstants
{
	/// <summary>
	/// See PROFIdrive Technology Guideline Version 4.1 Order No.: 3.172 http://www.profibus.com
	/// "TYPE OF TIME CONSTANT 2 R2" 
	/// </summary>
	public struct R2 : IComparable, IEquatable<R2>, IComparable<R2>
	{
		public const int BitLength = 16;

		public static R2 MaxValue;
		public static R2 MinValue;

		private const ushort MaximumRawValue = 0x4000;
		private const ushort MinimumRawValue = 0x1;

		private readonly ushort internalValue;

		private static ushort samplingTime;

		static R2()
		{
			SamplingTime = 1;
		}

		private R2(ushort value)
		{
			internalValue = value;
		}

		public int CompareTo(object value)
		{
			if (value == null)
			{
				return 1;
			}

			if (!(value is R2))
			{
				throw new ArgumentException("value");
			}

			var other = (R2)value;
			return internalValue.CompareTo(other.internalValue);
		}

		public int CompareTo(R2 other)
		{
			return internalValue.CompareTo(other.internalValue);
		}

		public bool Equals(R2 other)
		{
			return internalValue.Equals(other.internalValue);
		}

		public static ushort SamplingTime
		{
			get { return samplingTime; }
			internal set
			{
				samplingTime = value;
				// The bounds use the private constructor and are not range-checked. MaxValue is
				// 0x4000 × SamplingTime, capped at the 16-bit maximum; MinValue is SamplingTime.
				MaxValue = GetUpperBound();
				MinValue = GetLowerBound();
			}
		}

		/// <summary>
		/// Reports ushort as the underlying representation, matching the boxed result Parse
		/// returns.
		/// </summary>
		public static Type Type => typeof(ushort);

		public static R2 Deserialize(byte[] temp)
		{
			if (temp == null)
			{
				throw new ArgumentNullException("temp");
			}

			var raw = BitConverter.ToUInt16(temp, 0);

			// Rounds the quotient. With SamplingTime 1, raw 0x4000 gives 1, raw 3 gives 5461.33,
			// rounded to 5461, and raw 1 gives 16384, the MaxValue.
			return (R2)(ushort)Math.Round(0x4000 * (SamplingTime / (double)raw));
		}

		public static R2 operator +(R2 x, R2 y)
		{
			// The int result is narrowed to ushort before the range check.
			return (R2)(ushort)(x.internalValue + y.internalValue);
		}

		public static R2 operator /(R2 x, R2 y)
		{
			return (R2)(ushort)(x.internalValue / y.internalValue);
		}

		public static bool operator ==(R2 left, R2 right)
		{
			return left.Equals(right);
		}

		public static bool operator ==(R2 left, ushort right)
		{
			return left.internalValue == right;
		}

		public static implicit operator ushort(R2 value)
		{
			return value.internalValue;
		}

		public static implicit operator R2(ushort value)
		{
			// This goes through the int overload of !=, so the check is off only while MaxValue is
			// 0.
			if (MaxValue != 0 && (value > MaxValue || value < MinValue))
			{
				throw new ArgumentOutOfRangeException("value");
			}

			return new R2(value);
		}

		public static bool operator !=(R2 left, R2 right)
		{
			return !left.Equals(right);
		}

		public static bool operator !=(R2 left, ushort right)
		{
			return !(left.internalValue == right);
		}

		/// <summary>
		/// Comparison with an integer literal, e.g. the unset bound 0.
		/// </summary>
		public static bool operator ==(R2 left, int right)
		{
			return left.internalValue == right;
		}

		public static bool operator !=(R2 left, int right)
		{
			return left.internalValue != right;
		}

		public static R2 operator *(R2 x, R2 y)
		{
			return (R2)(ushort)(x.internalValue * y.internalValue);
		}

		public static R2 operator -(R2 x, R2 y)
		{
			return (R2)(ushort)(x.internalValue - y.internalValue);
		}

		public static object Parse(string value)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				// Blank input returns MinValue, which equals SamplingTime, and parse or range
				// failures in the try fall back to the same value.
				return (ushort)MinValue;
			}

			ushort result;
			try
			{
				result = ushort.Parse(value, CultureInfo.InvariantCulture);
				var _ = (R2)result;
			}
			catch (Exception)
			{
				result = MinValue;
			}

			return result;
		}

		public static byte[] Serialize(R2 timeConstantR2)
		{
			// The integer division truncates before scaling. Value 3 with SamplingTime 2 gives
			// 5461 × 2 = 10922, which Deserialize turns back into 3. Value 6000 with SamplingTime
			// 1 gives raw 2, read back as 8192.
			var value = (ushort)(0x4000 / timeConstantR2.internalValue * SamplingTime);

			if (value == 0 || value > 0x4000)
			{
				// Deserialize reads a raw of 1 as 0x4000 × SamplingTime.
				value = MinimumRawValue;
			}

			return BitConverter.GetBytes(value);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			return obj is R2 && Equals((R2)obj);
		}

		public override int GetHashCode()
		{
			return internalValue.GetHashCode();
		}

		public override string ToString()
		{
			return internalValue.ToString();
		}

		private static R2 GetLowerBound()
		{
			return new R2(samplingTime);
		}

		private static R2 GetUpperBound()
		{
			return new R2((ushort)Math.Min(0x4000 * samplingTime, ushort.MaxValue));
		}
	}
}
