/*
 * Signed 16-bit fixed-point value with seven fractional bits, kept as a double rounded to seven
 * decimals. One raw count is 1/128 = 0.0078125. The accepted range ±255.9921875 is ±32767 counts.
 * Conversion from double checks that range once the bounds are set, and arithmetic results pass
 * through the same check. Serialize and Deserialize map to and from an Int16 in the machine's byte
 * order.
 */
using System;
using System.Globalization;
using System.Text;

namespace BelneVel.Dtms.Profinet.Types.LinearFixedPoints
{
	public struct E2 : IComparable, IEquatable<E2>, IComparable<E2>
    {
        public const int BitLength = 16;
        public const double Resolution = 0.0078125;
		public static readonly E2 MaxValue;
        public static readonly E2 MinValue;
		private const int DecimalPlaces = 7;
		private const int RawValueOfOneUnit = 128;
		private static readonly Func<double, double> RoundTransformer;
		private readonly double internalValue;

		static E2()
		{
			// Seven decimals hold every multiple of 1/128 exactly, because 0.0078125 has seven
			// decimal digits.
			RoundTransformer = x => Math.Round(x, DecimalPlaces);
			// Both bound helpers go through the implicit conversion while the bounds are still
			// zero; IsInitialized is then false, so no range check runs during setup.
			MaxValue = GetUpperBound();
            MinValue = GetLowerBound();
		}

		private E2(double value)
		{
			internalValue = RoundTransformer(value);
		}

		public int CompareTo(object value)
		{
			if (value == null)
			{
				return 1;
			}

			if (!(value is E2))
			{
				throw new ArgumentException("value");
			}

			return CompareTo((E2)value);
		}
		public int CompareTo(E2 other)
		{
			return internalValue.CompareTo(other.internalValue);
		}
		public bool Equals(E2 other)
		{
			return internalValue.Equals(other.internalValue);
		}

		public static Type Type
		{
			get { return typeof(double); }
		}

        public static E2 Deserialize(byte[] temp)
        {
            if (temp == null)
            {
                throw new ArgumentNullException("temp");
            }

            short fixedPintShort = BitConverter.ToInt16(temp, 0);
			// Reads only the first two bytes. Raw 384 gives 384 / 128 = 3.0, and raw -1 gives
			// -0.0078125.
			return RoundTransformer(fixedPintShort / (double)RawValueOfOneUnit);
        }

		public static E2 operator +(E2 x, E2 y)
		{
			return x.internalValue + y.internalValue;
		}
		public static E2 operator /(E2 x, E2 y)
		{
			return x.internalValue / y.internalValue;
		}
		public static bool operator ==(E2 left, E2 right)
		{
			// Converts right to double and compares through DoubleEquals.
			return NumericsExtension.DoubleEquals(left.internalValue, right);
		}
		public static bool operator ==(E2 left, double right)
		{
			return NumericsExtension.DoubleEquals(left.internalValue, right);
		}
        public static implicit operator double(E2 value)
        {
            return value.internalValue;
        }
		public static implicit operator E2(double value)
		{
            if (IsInitialized())
            {
                // Both bounds are converted to double implicitly for these comparisons.
                if (value > MaxValue || value < MinValue)
                {
                    throw new ArgumentOutOfRangeException("value");
                }            
            }

            return new E2(value);
		}
		public static bool operator !=(E2 left, E2 right)
		{
            return !left.Equals(right);
		}
		public static bool operator !=(E2 left, double right)
		{
            return !NumericsExtension.DoubleEquals(left.internalValue, right);
		}
		public static E2 operator *(E2 x, E2 y)
		{
            return x.internalValue * y.internalValue;
		}
		public static E2 operator -(E2 x, E2 y)
		{
            return x.internalValue - y.internalValue;
		}

		public static object Parse(string value)
		{
            if (string.IsNullOrWhiteSpace(value))
            {
                // Blank input yields MinValue as a double instead of an error.
                return (double)MinValue;
            }

            double result;
            try
            {
                result = double.Parse(value, CultureInfo.InvariantCulture);
                // The assignment runs the range check, so out-of-range or unparsable text ends in
                // the catch and yields MinValue; otherwise the unrounded parsed double is
                // returned.
                E2 x = result;
            }
            catch (Exception)
            {
                result = MinValue;
            }
            return result;
		}

        public static byte[] Serialize(E2 fixedPointE2)
        {
            // Multiplies by 128 and rounds to a short, so 1.5 becomes raw 192. The upper bound
            // maps to 255.9921875 × 128 = 32767, which fits an Int16.
            return BitConverter.GetBytes((short)Math.Round(fixedPointE2.internalValue * RawValueOfOneUnit));
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return obj is E2 && this.Equals((E2)obj);
        }

        public override int GetHashCode()
        {
            return internalValue.GetHashCode();
        }

        public override string ToString()
        {
            // Always prints seven decimals with the N format, so 1.5 prints as 1.5000000.
            return internalValue.ToString($"N{DecimalPlaces}", CultureInfo.InvariantCulture);
        }

        private static E2 GetLowerBound()
        {
            return -255.9921875;
        }
        private static E2 GetUpperBound()
        {
            return 255.9921875;
        }

        private static bool IsInitialized()
        {
            // True only when both bounds are non-zero, which holds once the static constructor has
            // assigned them.
            return !(NumericsExtension.DoubleEquals(0, (double)MaxValue) || NumericsExtension.DoubleEquals(0, (double)MinValue));
        }
	}
}
