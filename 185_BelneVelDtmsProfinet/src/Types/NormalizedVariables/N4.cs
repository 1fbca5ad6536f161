/*
 * Holds a signed 32-bit normalized quantity as a percentage, where raw 0x40000000 equals 100
 * percent, so values run from −200 to 199.9999999069 in steps of about 0.0000000931. The stored
 * double is rounded to ten decimals. Every path that yields an N4 from a double passes the
 * implicit conversion, which throws ArgumentOutOfRangeException outside MinValue..MaxValue; the
 * arithmetic operators, Deserialize and Parse are included. Serialize and Deserialize map the
 * percentage to and from four bytes in BitConverter's byte order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace BelneVel.Dtms.Profinet.Types.NormalizedVariables
{
	/// <summary>
	/// See PROFIdrive Technology Guideline Version 4.1 Order No.: 3.172 http://www.profibus.com
	/// "TYPE OF NORMALIZED VARIABLE 2 N4"
	/// </summary>
	[SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator")]
	public struct N4 : IComparable, IEquatable<N4>, IComparable<N4>
	{
		public const int BitLength = 32;
		public const double Resolution = 0.0000000931;

		public static N4 MaxValue;
		public static N4 MinValue;

		private const int DecimalPlaces = 10;

		private const int HundredPercent = 100;

		private const double RawValueOf1Percent = 0x40000000 / 100.0; //10737418.24

		private static readonly Func<double, double> RoundTransformer = x => Math.Round(x, DecimalPlaces);

		private readonly double internalValue;

		static N4()
		{
			// IsInitialized is false while either bound is still 0, so these two conversions skip
			// the range check. MaxValue is 200 − 0.0000000931 = 199.9999999069, which is also what
			// raw Int32.MaxValue rounds to.
			MaxValue = (N4)((GetUpperBound() * HundredPercent) - Resolution);
			MinValue = (N4)(GetLowerBound() * HundredPercent);
		}

		private N4(double value)
		{
			internalValue = RoundTransformer(value);
		}

		public int CompareTo(object obj)
		{
			if (obj == null)
			{
				return 1;
			}

			if (!(obj is N4))
			{
				throw new ArgumentException("obj");
			}

			return CompareTo((N4)obj);
		}

		public int CompareTo(N4 other)
		{
			return internalValue.CompareTo(other.internalValue);
		}

		public bool Equals(N4 other)
		{
			return internalValue.Equals(other.internalValue);
		}

		public static Type Type => typeof(double);

		public static N4 Deserialize(byte[] temp)
		{
			if (temp == null)
			{
				throw new ArgumentNullException("temp");
			}

			// Reads the first four bytes as a signed word: raw 0x40000000 / 10737418.24 gives 100,
			// and Int32.MinValue gives −200.
			var raw = BitConverter.ToInt32(temp, 0);

			return (N4)RoundTransformer(raw / RawValueOf1Percent);
		}

		public static N4 operator +(N4 x, N4 y)
		{
			return (N4)(x.internalValue + y.internalValue);
		}

		public static N4 operator /(N4 x, N4 y)
		{
			return (N4)(x.internalValue / y.internalValue);
		}

		public static bool operator ==(N4 left, N4 right)
		{
			return left.Equals(right);
		}

		public static bool operator ==(N4 left, double right)
		{
			// Equality with a plain double goes through NumericsExtension.DoubleEquals, not the
			// exact comparison that Equals uses.
			return NumericsExtension.DoubleEquals(left.internalValue, right);
		}

		public static implicit operator double(N4 value)
		{
			return value.internalValue;
		}

		public static implicit operator N4(double value)
		{
			if (IsInitialized() && (value > MaxValue || value < MinValue))
			{
				throw new ArgumentOutOfRangeException("value");
			}

			return new N4(value);
		}

		public static bool operator !=(N4 left, double right)
		{
			return !NumericsExtension.DoubleEquals(left.internalValue, right);
		}

		public static bool operator !=(N4 left, N4 right)
		{
			return !left.Equals(right);
		}

		public static N4 operator *(N4 x, N4 y)
		{
			return (N4)(x.internalValue * y.internalValue);
		}

		public static N4 operator -(N4 x, N4 y)
		{
			return (N4)(x.internalValue - y.internalValue);
		}

		public static object Parse(string value)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return (double)MinValue;
			}

			double result;
			try
			{
				result = double.Parse(value, CultureInfo.InvariantCulture);
				// The discarded cast exists only for its range check. Any parse or range failure
				// returns MinValue, as does blank input, so "300" yields −200.
				var _ = (N4)result;
			}
			catch (Exception)
			{
				result = MinValue;
			}

			return result;
		}

		public static byte[] Serialize(N4 variableNormalizedN4)
		{
			// Multiplies by 10737418.24 and rounds to an int: 25 gives 268435456.
			return BitConverter.GetBytes((int)Math.Round(variableNormalizedN4.internalValue * RawValueOf1Percent));
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			return obj is N4 && Equals((N4)obj);
		}

		public override int GetHashCode()
		{
			return internalValue.GetHashCode();
		}

		public override string ToString()
		{
			// The N10 format always prints ten decimals, so 12.5 becomes "12.5000000000".
			return internalValue.ToString("N" + DecimalPlaces, CultureInfo.InvariantCulture);
		}

		private static int GetLowerBound()
		{
			return -2;
		}

		private static int GetUpperBound()
		{
			return 2;
		}

		private static bool IsInitialized()
		{
			return !NumericsExtension.DoubleEquals(0, MaxValue) && !NumericsExtension.DoubleEquals(0, MinValue);
		}
	}
}
