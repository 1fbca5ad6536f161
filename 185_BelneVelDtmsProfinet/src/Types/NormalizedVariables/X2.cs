/*
 * Holds a signed 16-bit fixed-point quantity as a percentage whose scale comes from the shared
 * static Exponent: raw 2^Exponent equals 100 percent. Setting Exponent recomputes MaxValue,
 * MinValue and Resolution for the whole type. Existing values keep their percentage and are not
 * rescaled, while Deserialize and Serialize use whatever exponent is current. Conversion from
 * double throws ArgumentOutOfRangeException outside the current bounds, and the arithmetic
 * operators, Deserialize and Parse all pass through it. Stored values are rounded to four
 * decimals.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace BelneVel.Dtms.Profinet.Types.NormalizedVariables
{
	/// <summary>
	/// See PROFIdrive Technology Guideline Version 4.1 Order No.: 3.172 http://www.profibus.com
	/// "TYPE OF NORMALIZED VARIABLE 2 X2" 
	/// </summary>
	[SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator")]
	public struct X2 : IComparable, IEquatable<X2>, IComparable<X2>
	{
		public const int BitLength = 16;

		public static X2 MaxValue;
		public static X2 MinValue;

		private const int DecimalPlaces = 4;

		private const int HundredPercent = 100;

		private static readonly Func<double, double> RoundTransformer = x => Math.Round(x, DecimalPlaces);

		private readonly double internalValue;

		private static int exponent;
		private static double resolution;

		static X2()
		{
			// The field starts at 0, so this assignment passes the equality guard and builds the
			// bounds. They come out as −200 and 199.9939 with Resolution 0.0061, the same scale as
			// N2.
			Exponent = 14;
		}

		private X2(double value)
		{
			internalValue = RoundTransformer(value);
		}

		public int CompareTo(object other)
		{
			if (other == null)
			{
				return 1;
			}

			if (!(other is X2))
			{
				throw new ArgumentException("other");
			}

			return CompareTo((X2)other);
		}

		public int CompareTo(X2 other)
		{
			return internalValue.CompareTo(other.internalValue);
		}

		public bool Equals(X2 other)
		{
			return internalValue.Equals(other.internalValue);
		}

		public static int Exponent
		{
			get { return exponent; }
			internal set
			{
				// Only a changed exponent triggers a recalculation.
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

		public static X2 Deserialize(byte[] temp)
		{
			if (temp == null)
			{
				throw new ArgumentNullException("temp");
			}

			var raw = BitConverter.ToInt16(temp, 0);

			// The divisor is 2^Exponent / 100; with 14 it is 163.84, so raw 8192 gives 50.
			return (X2)RoundTransformer(raw / (Math.Pow(2, Exponent) / HundredPercent));
		}

		public static X2 operator +(X2 x, X2 y)
		{
			return (X2)(x.internalValue + y.internalValue);
		}

		public static X2 operator /(X2 x, X2 y)
		{
			return (X2)(x.internalValue / y.internalValue);
		}

		public static bool operator ==(X2 left, X2 right)
		{
			return left.Equals(right);
		}

		public static bool operator ==(X2 left, double right)
		{
			return NumericsExtension.DoubleEquals(left.internalValue, right);
		}

		public static implicit operator double(X2 value)
		{
			return value.internalValue;
		}

		public static implicit operator X2(double value)
		{
			// The range check applies only once IsInitialized finds both bounds nonzero.
			if (IsInitialized() && (value > MaxValue || value < MinValue))
			{
				throw new ArgumentOutOfRangeException("value");
			}

			return new X2(value);
		}

		public static bool operator !=(X2 left, double right)
		{
			return !NumericsExtension.DoubleEquals(left.internalValue, right);
		}

		public static bool operator !=(X2 left, X2 right)
		{
			return !left.Equals(right);
		}

		public static X2 operator *(X2 x, X2 y)
		{
			return (X2)(x.internalValue * y.internalValue);
		}

		public static X2 operator -(X2 x, X2 y)
		{
			return (X2)(x.internalValue - y.internalValue);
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
				var _ = (X2)result;
			}
			catch (Exception)
			{
				result = MinValue;
			}

			return result;
		}

		public static byte[] Serialize(X2 variableNormalizedX2)
		{
			// Inverse of Deserialize: with exponent 14, 50 × 16384 / 100 = 8192.
			return BitConverter.GetBytes((short)Math.Round(variableNormalizedX2.internalValue * Math.Pow(2, Exponent) / HundredPercent));
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			return obj is X2 && Equals((X2)obj);
		}

		public override int GetHashCode()
		{
			return internalValue.GetHashCode();
		}

		public override string ToString()
		{
			return internalValue.ToString(CultureInfo.InvariantCulture);
		}

		private static double GetLowerBound(int exp)
		{
			// Returned in whole units: exponent 14 gives −2, which UpdateNormalization scales to
			// −200.
			return -Math.Pow(2, 15 - exp);
		}

		private static double GetResolution(int exp)
		{
			return Math.Pow(2, -exp);
		}

		private static double GetUpperBound(int exp)
		{
			// One resolution step below 2^(15 − exp). Exponent 12 gives 8 − 2^−12, which becomes
			// 799.9756 after scaling by 100 and rounding.
			return Math.Pow(2, 15 - exp) - Math.Pow(2, -exp);
		}

		private static bool IsInitialized()
		{
			return !NumericsExtension.DoubleEquals(0, MaxValue) && !NumericsExtension.DoubleEquals(0, MinValue);
		}

		private static void UpdateNormalization()
		{
			// The private constructor builds the bounds without checking them against the old ones
			// and rounds them to four decimals. The Resolution setter rounds 0.006103515625 to
			// 0.0061.
			MaxValue = new X2(GetUpperBound(exponent) * HundredPercent);
			MinValue = new X2(GetLowerBound(exponent) * HundredPercent);
			Resolution = GetResolution(exponent) * HundredPercent;
		}
	}
}
