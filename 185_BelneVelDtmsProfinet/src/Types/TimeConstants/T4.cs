/*
 * Holds a 32-bit time constant as a uint multiple of the shared static SamplingTime: Deserialize
 * multiplies the raw word by it and Serialize divides by it. The conversion from uint does no
 * range check. MaxValue and MinValue just mark the full uint range, so none of the operators,
 * Deserialize or Parse throws ArgumentOutOfRangeException. Setting SamplingTime leaves the bounds
 * alone.
 */
using System;
using System.Globalization;

namespace BelneVel.Dtms.Profinet.Types.TimeConstants
{
	/// <summary>
	/// See PROFIdrive Technology Guideline Version 4.1 Order No.: 3.172 http://www.profibus.com
	/// "TYPE OF TIME CONSTANT 2 T4" 
	/// </summary>
	public struct T4 : IComparable, IComparable<T4>, IEquatable<T4>
	{
		public const int BitLength = 32;

		public static T4 MaxValue;
		public static T4 MinValue;

		private readonly uint internalValue;

		static T4()
		{
			// With the default SamplingTime of 1, Deserialize and Serialize pass the raw word
			// through unchanged.
			SamplingTime = 1;
			MaxValue = (T4)uint.MaxValue;
			MinValue = (T4)0u;
		}

		private T4(uint value)
		{
			internalValue = value;
		}

		public int CompareTo(object value)
		{
			if (value == null)
			{
				return 1;
			}

			if (!(value is T4))
			{
				throw new ArgumentException("value");
			}

			return CompareTo((T4)value);
		}

		public int CompareTo(T4 other)
		{
			return internalValue.CompareTo(other.internalValue);
		}

		public bool Equals(T4 other)
		{
			return internalValue.Equals(other.internalValue);
		}

		public static ushort SamplingTime { get; internal set; }

		public static Type Type => typeof(uint);

		public static T4 Deserialize(byte[] temp)
		{
			if (temp == null)
			{
				throw new ArgumentNullException("temp");
			}

			var raw = BitConverter.ToUInt32(temp, 0);

			// The ushort SamplingTime widens to uint, so the product is computed in uint: raw 250
			// with SamplingTime 4 gives 1000.
			return (T4)(raw * SamplingTime);
		}

		public static T4 operator +(T4 x, T4 y)
		{
			return (T4)(x.internalValue + y.internalValue);
		}

		public static T4 operator /(T4 x, T4 y)
		{
			// A zero divisor throws DivideByZeroException, as with any integer division.
			return (T4)(x.internalValue / y.internalValue);
		}

		public static bool operator ==(T4 left, T4 right)
		{
			return left.Equals(right);
		}

		public static bool operator ==(T4 left, ushort right)
		{
			return left.internalValue == right;
		}

		public static implicit operator uint(T4 value)
		{
			return value.internalValue;
		}

		public static implicit operator T4(uint value)
		{
			return new T4(value);
		}

		public static bool operator !=(T4 left, T4 right)
		{
			return !left.Equals(right);
		}

		public static bool operator !=(T4 left, ushort right)
		{
			return !(left.internalValue == right);
		}

		public static T4 operator *(T4 x, T4 y)
		{
			return (T4)(x.internalValue * y.internalValue);
		}

		public static T4 operator -(T4 x, T4 y)
		{
			return (T4)(x.internalValue - y.internalValue);
		}

		public static object Parse(string value)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return (uint)MinValue;
			}

			uint result;
			try
			{
				result = uint.Parse(value, CultureInfo.InvariantCulture);
				// The cast never throws here, so only uint.Parse can fail. Negative, non-numeric
				// or too large text returns MinValue, which is 0.
				var _ = (T4)result;
			}
			catch (Exception)
			{
				result = MinValue;
			}

			return result;
		}

		public static byte[] Serialize(T4 timeConstantT4)
		{
			// SamplingTime is widened to T4, and the T4 division truncates: 1003 with SamplingTime
			// 4 gives 250.
			return BitConverter.GetBytes((uint)(timeConstantT4 / (T4)SamplingTime));
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			return obj is T4 && Equals((T4)obj);
		}

		public override int GetHashCode()
		{
			return internalValue.GetHashCode();
		}

		public override string ToString()
		{
			return internalValue.ToString(CultureInfo.InvariantCulture);
		}
	}
}
