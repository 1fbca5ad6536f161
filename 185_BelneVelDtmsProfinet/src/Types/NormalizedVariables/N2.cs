/*
 * Holds a signed 16-bit normalized quantity as a percentage, where raw 0x4000 equals 100 percent,
 * so values run from −200 to 199.9939 in steps of about 0.0061. The stored double is rounded to
 * four decimals. Every path that turns a double into an N2 goes through the implicit conversion,
 * which throws ArgumentOutOfRangeException outside MinValue..MaxValue; that includes the
 * arithmetic operators, Deserialize and Parse. Deserialize and Serialize map between the
 * percentage and the two-byte word in BitConverter's byte order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace BelneVel.Dtms.Profinet.Types.NormalizedVariables
{
	/// <summary>
	/// See PROFIdrive Technology Guideline Version 4.1 Order No.: 3.172 http://www.profibus.com
	/// "TYPE OF NORMALIZED VARIABLE 2 N2" 
	/// </summary>
	[SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator")]
	public struct N2 : IComparable, IEquatable<N2>, IComparable<N2>
	{
		public const int BitLength = 16;
		public const double Resolution = 0.0061;

		public static N2 MaxValue;
		public static N2 MinValue;

		private const int DecimalPlaces = 4;

		private const int HundredPercent = 100;

		private const double RawValueOf1Percent = 0x4000 / 100.0; // 163.84

		private static readonly Func<double, double> RoundTransformer = x => Math.Round(x, DecimalPlaces);

		private readonly double internalValue;

		static N2()
		{
			// The bounds are made through the checked conversion, but IsInitialized stays false
			// while either bound still holds 0, so neither is checked here. MaxValue is 2 × 100 −
			// 0.0061 = 199.9939, the same figure raw 32767 gives after rounding.
			MaxValue = (N2)((GetUpperBound() * HundredPercent) - Resolution);
			MinValue = (N2)(GetLowerBound() * HundredPercent);
		}

		private N2(double value)
		{
			internalValue = RoundTransformer(value);
		}

		public int CompareTo(object obj)
		{
			if (obj == null)
			{
				return 1;
			}

			if (!(obj is N2))
			{
				throw new ArgumentException("obj");
			}

			return CompareTo((N2)obj);
		}

		public int CompareTo(N2 other)
		{
			return internalValue.CompareTo(other.internalValue);
		}

		public bool Equals(N2 other)
		{
			return internalValue.Equals(other.internalValue);
		}

		public static Type Type => typeof(double);

		public static N2 Deserialize(byte[] temp)
		{
			if (temp == null)
			{
				throw new ArgumentNullException("temp");
			}

			// Reads the first two bytes as a signed word: raw 16384 / 163.84 gives 100, and raw
			// −32768 gives −200.
			var raw = BitConverter.ToInt16(temp, 0);

			return (N2)RoundTransformer(raw / RawValueOf1Percent);
		}

		public static N2 operator +(N2 x, N2 y)
		{
			return (N2)(x.internalValue + y.internalValue);
		}

		public static N2 operator /(N2 x, N2 y)
		{
			// A zero divisor with a nonzero dividend gives an infinity, which the range check
			// rejects.
			return (N2)(x.internalValue / y.internalValue);
		}

		public static bool operator ==(N2 left, N2 right)
		{
			return left.Equals(right);
		}

		public static bool operator ==(N2 left, double right)
		{
			// Unlike Equals, which compares the doubles exactly, this goes through
			// NumericsExtension.DoubleEquals.
			return NumericsExtension.DoubleEquals(left.internalValue, right);
		}

		public static implicit operator double(N2 value)
		{
			return value.internalValue;
		}

		public static implicit operator N2(double value)
		{
			if (IsInitialized() && (value > MaxValue || value < MinValue))
			{
				throw new ArgumentOutOfRangeException("value");
			}

			return new N2(value);
		}

		public static bool operator !=(N2 left, N2 right)
		{
			return !left.Equals(right);
		}

		public static bool operator !=(N2 left, double right)
		{
			return !NumericsExtension.DoubleEquals(left.internalValue, right);
		}

		public static N2 operator *(N2 x, N2 y)
		{
			return (N2)(x.internalValue * y.internalValue);
		}

		public static N2 operator -(N2 x, N2 y)
		{
			return (N2)(x.internalValue - y.internalValue);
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
				// The discarded cast only runs the range check. Format, overflow and range errors
				// all fall to the catch, so "250" returns −200. Null or blank text also returns
				// MinValue, as a boxed double.
				var _ = (N2)result;
			}
			catch (Exception)
			{
				result = MinValue;
			}

			return result;
		}

		public static byte[] Serialize(N2 variableNormalizedN2)
		{
			// Multiplies by 163.84 and rounds: 50 gives 8192, and 199.9939 gives 32767.
			return BitConverter.GetBytes((short)Math.Round(variableNormalizedN2.internalValue * RawValueOf1Percent));
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			return obj is N2 && Equals((N2)obj);
		}

		public override int GetHashCode()
		{
			return internalValue.GetHashCode();
		}

		public override string ToString()
		{
			return internalValue.ToString(CultureInfo.InvariantCulture);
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
