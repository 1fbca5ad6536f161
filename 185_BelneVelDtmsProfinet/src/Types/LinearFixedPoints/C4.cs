/*
 * Signed 32-bit linear fixed-point value with four decimal places, kept as a rounded double.
 * Conversion from double checks the range once the static bounds exist. Arithmetic operators work
 * on the doubles and return through that checked conversion. Serialize and Deserialize map to and
 * from an Int32 in the machine's byte order that counts steps of 0.0001.
 */
using System;
using System.Globalization;
using System.Text;

namespace BelneVel.Dtms.Profinet.Types.LinearFixedPoints
{
	public struct C4 : IComparable, IEquatable<C4>, IComparable<C4>
	{
		public const int BitLength = 32;
		public const double Resolution = 0.0001;
		public static C4 MaxValue;
		public static C4 MinValue;

		private const int DecimalPlaces = 4;

		private static readonly Func<double, double> RoundTransformer;

		private readonly double internalValue;

		static C4()
		{
			RoundTransformer = x => Math.Round(x, DecimalPlaces);
			// The bounds are built through the checked implicit conversion; IsInitialized is false
			// while they are still zero, so the range check is skipped during this setup.
			MaxValue = (C4)214748.3647;
			MinValue = (C4)(-214748.3648);
		}

		private C4(double value)
		{
			// Every constructed value is rounded to four decimals, so 1.23456 becomes 1.2346.
			internalValue = RoundTransformer(value);
		}

		public int CompareTo(object value)
		{
			if (value == null)
				return 1;

			if (!(value is C4))
				throw new ArgumentException("value");

			return CompareTo((C4)value);
		}
		public int CompareTo(C4 other)
		{
			return internalValue.CompareTo(other.internalValue);
		}
		public bool Equals(C4 other)
		{
			return internalValue.Equals(other.internalValue);
		}

		public static Type Type
		{
			get { return typeof(double); }
		}

		public static C4 Deserialize(byte[] temp)
		{
			if (temp == null)
			{
				throw new ArgumentNullException("temp");
			}

			// Reads only the first four bytes, and a shorter array throws. Raw 12345 gives 12345 ×
			// 0.0001 = 1.2345.
			var fixedPointInt = BitConverter.ToInt32(temp, 0);
			return RoundTransformer(fixedPointInt * Resolution);
		}

		public static C4 operator +(C4 x, C4 y)
		{
			return x.internalValue + y.internalValue;
		}
		public static C4 operator /(C4 x, C4 y)
		{
			return x.internalValue / y.internalValue;
		}
		public static bool operator ==(C4 left, C4 right)
		{
			return left.Equals(right);
		}
        public static bool operator ==(C4 left, double right)
        {
            return NumericsExtension.DoubleEquals(left.internalValue, right);
        }
		public static implicit operator double(C4 value)
		{
			return value.internalValue;
		}
		public static implicit operator C4(double value)
		{
            if (IsInitialized())
            {
                if (value > (double)MaxValue || value < (double)MinValue)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
            }

			return new C4(value);
		}
		public static bool operator !=(C4 left, C4 right)
		{
			return !left.Equals(right);
		}
        public static bool operator !=(C4 left, double right)
        {
            return !NumericsExtension.DoubleEquals(left.internalValue, right);
        }
		public static C4 operator *(C4 x, C4 y)
		{
			return x.internalValue * y.internalValue;
		}
		public static C4 operator -(C4 x, C4 y)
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
                // The assignment runs the range check, so text out of range throws, lands in the
                // catch and yields MinValue. An in-range result is the parsed double, not the
                // rounded value.
                C4 x = result;
            }
            catch (Exception)
            {
                result = MinValue;
            }
            return result;
		}

		public static byte[] Serialize(C4 fixedPointValueC4)
		{
			// Divides by the resolution and rounds to the nearest raw count, so 1.2345 becomes
			// 12345, written as four bytes.
			return BitConverter.GetBytes((int)Math.Round(fixedPointValueC4.internalValue / Resolution));
		}

		public override bool Equals(object obj)
		{
            if (obj == null)
            {
                return false;
            }

            return obj is C4 && this.Equals((C4) obj);
		}
		public override int GetHashCode()
		{
			return internalValue.GetHashCode();
		}
		public override string ToString()
		{
			return internalValue.ToString(CultureInfo.InvariantCulture);
		}

        private static bool IsInitialized()
        {
            // True only when both bounds are non-zero, which holds once the static constructor has
            // assigned them.
            return !(NumericsExtension.DoubleEquals(0, (double)MaxValue) || NumericsExtension.DoubleEquals(0, (double)MinValue));
        }
	}
}
