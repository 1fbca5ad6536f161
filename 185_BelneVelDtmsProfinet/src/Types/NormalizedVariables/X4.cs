/*
 * Holds a signed 32-bit fixed-point quantity as a percentage scaled by the shared static Exponent:
 * raw 2^Exponent equals 100 percent. Setting Exponent recomputes MaxValue, MinValue and Resolution
 * for the whole type and leaves existing percentages unchanged. Deserialize and Serialize always
 * apply the current exponent. The implicit conversion from double range-checks against the current
 * bounds, so the arithmetic operators, Deserialize and Parse throw ArgumentOutOfRangeException
 * outside them. Values are rounded to ten decimals, and ToString prints all ten.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace BelneVel.Dtms.Profinet.Types.NormalizedVariables
{
	/// <summary>
	/// See PROFIdrive Technology Guideline Version 4.1 Order No.: 3.172 http://www.profibus.com
	/// "TYPE OF NORMALIZED VARIABLE 2 X4" 
	/// </summary>
	[SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator")]
	public struct X4 : IComparable, IEquatable<X4>, IComparable<X4>
	{
		public const int BitLength = 32;

		public static X4 MaxValue;
		public static X4 MinValue;

		private const int DecimalPlaces = 10;

		private const int HundredPercent = 100;

		private static readonly Func<double, double> RoundTransformer = x => Math.Round(x, DecimalPlaces);

		private readonly double internalValue;

		private static int exponent;
		private static double resolution;

		static X4()
		{
			// The field starts at 0, so this assignment passes the guard and builds the default
			// scale: −200 to 199.9999999069, with Resolution 0.0000000931.
			Exponent = 30;
		}

		private X4(double value)
		{
			internalValue = RoundTransformer(value);
		}

		public int CompareTo(object other)
		{
			if (other == null)
			{
				return 1;
			}

			if (!(other is X4))
			{
				throw new ArgumentException("other");
			}

			return CompareTo((X4)other);
		}

		public int CompareTo(X4 other)
		{
			return internalValue.CompareTo(other.internalValue);
		}

		public bool Equals(X4 other)
		{
			return internalValue.Equals(other.internalValue);
		}

		public static int Exponent
		{
			get { return exponent; }
			internal set
			{
				// An unchanged exponent leaves the bounds as they are.
				if (exponent == value)
				{
					return;
				}

				exponent = value;
				UpdateNormalization();
			}
		}

		public static double Resolution
		{
			get { return resolution; }
			private set { resolution = RoundTransformer(value); }
		}

		public static Type Type => typeof(double);

		public static X4 Deserialize(byte[] temp)
		{
			if (temp == null)
			{
				throw new ArgumentNullException("temp");
			}

			var raw = BitConverter.ToInt32(temp, 0);

			// The divisor is 2^30 / 100 = 10737418.24 by default, so raw 0x20000000 gives 50.
			return (X4)RoundTransformer(raw / (Math.Pow(2, Exponent) / HundredPercent));
		}

		public static X4 operator +(X4 x, X4 y)
		{
			return (X4)(x.internalValue + y.internalValue);
		}

		public static X4 operator /(X4 x, X4 y)
		{
			return (X4)(x.internalValue / y.internalValue);
		}

		public static bool operator ==(X4 left, X4 right)
		{
			return left.Equals(right);
		}

		public static bool operator ==(X4 left, double right)
		{
			return NumericsExtension.DoubleEquals(left.internalValue, right);
		}

		public static implicit operator double(X4 value)
		{
			return value.internalValue;
		}

		public static implicit operator X4(double value)
		{
			// The check is skipped while IsInitialized finds either bound at 0.
			if (IsInitialized() && (value > MaxValue || value < MinValue))
			{
				throw new ArgumentOutOfRangeException("value");
			}

			return new X4(value);
		}

		public static bool operator !=(X4 left, X4 right)
		{
			return !left.Equals(right);
		}

		public static bool operator !=(X4 left, double right)
		{
			return !NumericsExtension.DoubleEquals(left.internalValue, right);
		}

		public static X4 operator *(X4 x, X4 y)
		{
			return (X4)(x.internalValue * y.internalValue);
		}

		public static X4 operator -(X4 x, X4 y)
		{
			return (X4)(x.internalValue - y.internalValue);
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
				// Only the range check matters here. Any exception, including one from bad text,
				// yields MinValue, and so does null or blank input.
				var _ = (X4)result;
			}
			catch (Exception)
			{
				result = MinValue;
			}

			return result;
		}

		public static byte[] Serialize(X4 variableNormalizedX4)
		{
			// With exponent 30, 50 × 2^30 / 100 = 536870912 (0x20000000).
			return BitConverter.GetBytes((int)Math.Round(variableNormalizedX4.internalValue * Math.Pow(2, Exponent) / HundredPercent));
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			return obj is X4 && Equals((X4)obj);
		}

		public override int GetHashCode()
		{
			return internalValue.GetHashCode();
		}

		public override string ToString()
		{
			return internalValue.ToString("N" + DecimalPlaces, CultureInfo.InvariantCulture);
		}

		private static double GetLowerBound(int exp)
		{
			// Returned in whole units: exponent 30 gives −2, which UpdateNormalization scales to
			// −200.
			return -Math.Pow(2, 31 - exp);
		}

		private static double GetResolution(int exp)
		{
			return Math.Pow(2, -exp);
		}

		private static double GetUpperBound(int exp)
		{
			// One resolution step under 2^(31 − exp). Exponent 28 gives 8 − 2^−28, which is scaled
			// and rounded to 799.9999996275.
			return Math.Pow(2, 31 - exp) - Math.Pow(2, -exp);
		}

		private static bool IsInitialized()
		{
			return !NumericsExtension.DoubleEquals(0, MaxValue) && !NumericsExtension.DoubleEquals(0, MinValue);
		}

		private static void UpdateNormalization()
		{
			// The private constructor skips the range check against the old bounds and rounds to
			// ten decimals. The Resolution setter rounds 2^−30 × 100 to 0.0000000931.
			MaxValue = new X4(GetUpperBound(exponent) * HundredPercent);
			MinValue = new X4(GetLowerBound(exponent) * HundredPercent);
			Resolution = GetResolution(exponent) * HundredPercent;
		}
	}
}
