/*
 * Holds a 16-bit time constant as a ushort multiple of the shared static SamplingTime: Deserialize
 * multiplies the raw word by it and Serialize divides by it. Setting SamplingTime resets the
 * bounds for the whole type without rescaling stored values. MaxValue becomes 0x7FFF ×
 * SamplingTime, capped, and MinValue becomes 0. The conversion from ushort throws
 * ArgumentOutOfRangeException outside the bounds while MaxValue is nonzero, and the arithmetic
 * operators, Deserialize and Parse go through it.
 */
using System;
using System.Globalization;

namespace BelneVel.Dtms.Profinet.Types.TimeConstants
{
	/// <summary>
	/// See PROFIdrive Technology Guideline Version 4.1 Order No.: 3.172 http://www.profibus.com
	/// "TYPE OF TIME CONSTANT 2 T2" 
	/// </summary>
	public struct T2 : IComparable, IEquatable<T2>, IComparable<T2>
	{
		public const int BitLength = 16;

		public static T2 MaxValue;
		public static T2 MinValue;

		private const int RangeRawValue = 0x7FFF;

		private readonly ushort internalValue;

		private static ushort samplingTime;

		static T2()
		{
			SamplingTime = 1;
		}

		private T2(ushort d)
		{
			internalValue = d;
		}

		public int CompareTo(object value)
		{
			if (value == null)
			{
				return 1;
			}

			if (!(value is T2))
			{
				throw new ArgumentException("value");
			}

			return CompareTo((T2)value);
		}

		public int CompareTo(T2 other)
		{
			return internalValue.CompareTo(other.internalValue);
		}

		public bool Equals(T2 other)
		{
			return internalValue.Equals(other.internalValue);
		}

		public static ushort SamplingTime
		{
			get { return samplingTime; }
			internal set
			{
				samplingTime = value;
				// SamplingTime 1 gives 32767 and 2 gives 65534, while 3 or more hits the 65535
				// cap.
				MaxValue = GetUpperBound();
				// MaxValue is already set, so this conversion is checked, and 0 passes because
				// MinValue still holds 0.
				MinValue = (T2)0;
			}
		}

		public static Type Type => typeof(ushort);

		public static T2 Deserialize(byte[] temp)
		{
			if (temp == null)
			{
				throw new ArgumentNullException("temp");
			}

			var raw = BitConverter.ToUInt16(temp, 0);

			// Raw words above 0x7FFF are not scaled; they read as MinValue, which is 0.
			if (raw > RangeRawValue)
			{
				return MinValue;
			}

			// A product that does not fit in 16 bits raises an overflow before the range check.
			return (T2)checked((ushort)(raw * SamplingTime));
		}

		public static T2 operator /(T2 x, T2 y)
		{
			// Integer division truncates, so 7 / 2 gives 3.
			return (T2)(ushort)(x.internalValue / y.internalValue);
		}

		public static bool operator ==(T2 left, T2 right)
		{
			return left.Equals(right);
		}

		public static bool operator ==(T2 left, ushort right)
		{
			return left.internalValue == right;
		}

		public static implicit operator ushort(T2 value)
		{
			return value.internalValue;
		}

		public static implicit operator T2(ushort value)
		{
			// This compares through the int overload, so the check is off only while MaxValue is
			// 0.
			if (MaxValue != 0 && (value > MaxValue || value < MinValue))
			{
				throw new ArgumentOutOfRangeException("value");
			}

			return new T2(value);
		}

		public static bool operator !=(T2 left, T2 right)
		{
			return !left.Equals(right);
		}

		public static bool operator !=(T2 left, ushort right)
		{
			return !(left.internalValue == right);
		}

		/// <summary>
		/// Comparison with an integer literal, e.g. the unset bound 0.
		/// </summary>
		public static bool operator ==(T2 left, int right)
		{
			return left.internalValue == right;
		}

		public static bool operator !=(T2 left, int right)
		{
			return left.internalValue != right;
		}

		public static T2 operator *(T2 x, T2 y)
		{
			// The int product is narrowed to ushort before the range check.
			return (T2)(ushort)(x.internalValue * y.internalValue);
		}

		public static T2 operator -(T2 x, T2 y)
		{
			return (T2)(ushort)(x.internalValue - y.internalValue);
		}

		public static object Parse(string value)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return (ushort)MinValue;
			}

			ushort result;
			try
			{
				result = ushort.Parse(value, CultureInfo.InvariantCulture);
				var _ = (T2)result;
			}
			catch (Exception)
			{
				// Bad text, values beyond ushort and values above MaxValue all fall back to
				// MinValue 0, as does blank input.
				result = MinValue;
			}

			return result;
		}

		public static byte[] Serialize(T2 timeConstantT2)
		{
			// Truncates: 401 with SamplingTime 4 gives raw 100, which Deserialize turns back into
			// 400.
			return BitConverter.GetBytes((ushort)(timeConstantT2.internalValue / SamplingTime));
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			return obj is T2 && Equals((T2)obj);
		}

		public override int GetHashCode()
		{
			return internalValue.GetHashCode();
		}

		public override string ToString()
		{
			return internalValue.ToString();
		}

		private static T2 GetUpperBound()
		{
			// 0x7FFF × samplingTime is capped at the 16-bit maximum.
			return new T2((ushort)Math.Min(RangeRawValue * samplingTime, ushort.MaxValue));
		}
	}
}
