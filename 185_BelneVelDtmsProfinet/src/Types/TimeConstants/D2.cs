/*
 * Holds a 16-bit unsigned time constant as a double scaled by the shared static SamplingTime. Raw
 * 0x4000 equals one SamplingTime, so values run from 0 to just under twice it. Setting
 * SamplingTime resets MaxValue and MinValue for the whole type. Stored values are not rescaled,
 * but Deserialize and Serialize use the new figure. Values are rounded to six decimals. Once
 * Initialized is set, the conversion from double throws outside the bounds; arithmetic,
 * Deserialize and Parse all use that conversion.
 */
using System;
using System.Globalization;

namespace BelneVel.Dtms.Profinet.Types.TimeConstants
{
	/// <summary>
	/// See PROFIdrive Technology Guideline Version 4.1 Order No.: 3.172 http://www.profibus.com
	/// "TYPE OF TIME CONSTANT 2 D2"
	/// </summary>
	public struct D2 : IComparable, IEquatable<D2>, IComparable<D2>
	{
		public const int BitLength = 16;
		public const int DecimalPlaces = 6;
		public const double Resolution = 0.000061;

		public static D2 MaxValue;
		public static D2 MinValue;

		private const ushort AdditionalConstant = 0x4000;
		private const ushort RangeRawValue = 0x7FFF;

		private static readonly bool Initialized;
		private static readonly Func<double, double> RoundTransformer = x => Math.Round(x, DecimalPlaces);

		private readonly double internalValue;

		private static ushort samplingTime;

		static D2()
		{
			SamplingTime = 1;

			// Set only after the first SamplingTime assignment, so the (D2)0.0 inside that setter
			// runs unchecked while MaxValue is still unset.
			Initialized = true;
		}

		private D2(double value)
		{
			internalValue = RoundTransformer(value);
		}

		public int CompareTo(object value)
		{
			if (value == null)
			{
				return 1;
			}

			if (!(value is D2))
			{
				throw new ArgumentException("value");
			}

			return CompareTo((D2)value);
		}

		public int CompareTo(D2 other)
		{
			return internalValue.CompareTo(other.internalValue);
		}

		public bool Equals(D2 other)
		{
			return internalValue.Equals(other.internalValue);
		}

		public static ushort SamplingTime
		{
			get { return samplingTime; }
			internal set
			{
				samplingTime = value;
				// 1.999939 is raw 0x7FFF scaled and rounded, and SamplingTime 4 gives 7.999756.
				// MinValue goes through the range check, which 0 passes because the new MaxValue
				// is never negative.
				MaxValue = new D2(GetUpperBound());
				MinValue = (D2)0.0;
			}
		}

		public static Type Type => typeof(double);

		public static D2 Deserialize(byte[] temp)
		{
			if (temp == null)
			{
				throw new ArgumentNullException("temp");
			}

			var raw = BitConverter.ToUInt16(temp, 0);

			// Computes raw × SamplingTime / 16384. With SamplingTime 1, 0x4000 gives 1.0 and
			// 0x7FFF gives 1.999939, while 0x8000 gives 2.0, which exceeds MaxValue and throws.
			return (D2)RoundTransformer(raw * (SamplingTime / (double)AdditionalConstant));
		}

		public static D2 operator +(D2 x, D2 y)
		{
			return (D2)(x.internalValue + y.internalValue);
		}

		public static D2 operator /(D2 x, D2 y)
		{
			return (D2)(x.internalValue / y.internalValue);
		}

		public static bool operator ==(D2 left, D2 right)
		{
			return left.Equals(right);
		}

		public static bool operator ==(D2 left, double right)
		{
			return NumericsExtension.DoubleEquals(left.internalValue, right);
		}

		public static implicit operator double(D2 value)
		{
			return value.internalValue;
		}

		public static implicit operator D2(double value)
		{
			if (Initialized && (value > MaxValue || value < MinValue))
			{
				throw new ArgumentOutOfRangeException("value");
			}

			return new D2(value);
		}

		public static bool operator !=(D2 left, D2 right)
		{
			return !left.Equals(right);
		}

		public static bool operator !=(D2 left, double right)
		{
			return !NumericsExtension.DoubleEquals(left.internalValue, right);
		}

		public static D2 operator *(D2 x, D2 y)
		{
			return (D2)(x.internalValue * y.internalValue);
		}

		public static D2 operator -(D2 x, D2 y)
		{
			return (D2)(x.internalValue - y.internalValue);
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
				// Any parse or range failure falls back to MinValue 0, so "5" yields 0 with
				// SamplingTime 1.
				var _ = (D2)result;
			}
			catch (Exception)
			{
				result = MinValue;
			}

			return result;
		}

		public static byte[] Serialize(D2 timeConstantD2)
		{
			// With SamplingTime 1, 1.5 gives 24576 (0x6000).
			var raw = (ushort)Math.Round(timeConstantD2.internalValue / SamplingTime * AdditionalConstant);

			// A result beyond the 15-bit range is sent as 0 instead.
			if (raw > 0x7FFF)
			{
				raw = 0x0;
			}

			return BitConverter.GetBytes(raw);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			return obj is D2 && Equals((D2)obj);
		}

		public override int GetHashCode()
		{
			return internalValue.GetHashCode();
		}

		public override string ToString()
		{
			return internalValue.ToString(CultureInfo.InvariantCulture);
		}

		private static double GetUpperBound()
		{
			return 1.999939 * samplingTime;
		}
	}
}
