/*
 * Unsigned 16-bit fixed-point percentage where one percent is 163.84 raw counts, so raw 0 to 65535
 * covers 0 to about 399.9939. The value is kept as a double rounded to four decimals. Conversion
 * from double is range-checked once MaxValue is set, and arithmetic results pass through it.
 * Serialize and Deserialize map to and from a UInt16 in the machine's byte order.
 */
using System;
using System.Globalization;
using System.Text;

namespace BelneVel.Dtms.Profinet.Types.LinearFixedPoints
{
	public struct Unipolar216 : IComparable, IEquatable<Unipolar216>, IComparable<Unipolar216>
    {
		public const int BitLength = 16;
        public const double Resolution = 0.0061;
        public static Unipolar216 MaxValue;
        public static Unipolar216 MinValue;

		private const int DecimalPlaces = 4;
		/// <summary>
		/// 163.84 is 16384 / 100, so 100 percent is raw 16384.
		/// </summary>
		private const double RawValueOf1Percent = 163.84;

		private static readonly Func<double, double> RoundTransformer;

		private readonly double internalValue;

		static Unipolar216()
		{
			RoundTransformer = x => Math.Round(x, DecimalPlaces);
			// MaxValue is built while it is still zero, so IsInitialized is false and no check
			// applies to it.
			MaxValue = GetUpperBound();
            // MaxValue is set by now, so this assignment is range-checked, and 0 passes because
            // MinValue still holds its default of zero.
            MinValue = 0.0000;
		}

		private Unipolar216(double value)
		{
			internalValue = RoundTransformer(value);
		}

		public int CompareTo(object value)
		{
			if (value == null)
				return 1;

			if (!(value is Unipolar216))
				throw new ArgumentException("value");

			return CompareTo((Unipolar216)value);
		}
		public int CompareTo(Unipolar216 other)
		{
			return internalValue.CompareTo(other.internalValue);
		}
		public bool Equals(Unipolar216 other)
		{
			return internalValue.Equals(other.internalValue);
		}

		public static Type Type
		{
			get { return typeof(double); }
		}

		public static Unipolar216 Deserialize(byte[] temp)
		{
			if (temp == null)
			{
				throw new ArgumentNullException("temp");
			}

			ushort fixedPointUShort = BitConverter.ToUInt16(temp, 0);
			// Reads only the first two bytes. Raw 16384 gives 16384 / 163.84 = 100.0, and raw
			// 65535 gives about 399.9939.
			return RoundTransformer(fixedPointUShort / RawValueOf1Percent);
		}

		public static Unipolar216 operator +(Unipolar216 x, Unipolar216 y)
		{
			return x.internalValue + y.internalValue;
		}
		public static Unipolar216 operator /(Unipolar216 x, Unipolar216 y)
		{
			return x.internalValue / y.internalValue;
		}
		public static bool operator ==(Unipolar216 left, Unipolar216 right)
		{
			return left.Equals(right);
		}
        public static bool operator ==(Unipolar216 left, double right)
        {
            return NumericsExtension.DoubleEquals(left.internalValue, right);
        }
		public static implicit operator double(Unipolar216 value)
		{
			return value.internalValue;
		}
		public static implicit operator Unipolar216(double value)
		{
            if (IsInitialized())
            {
                if (value > MaxValue || value < MinValue)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
            }

			return new Unipolar216(value);
		}
		public static bool operator !=(Unipolar216 left, Unipolar216 right)
		{
			return !left.Equals(right);
		}
        public static bool operator !=(Unipolar216 left, double right)
        {
            return !NumericsExtension.DoubleEquals(left.internalValue, right);
        }
		public static Unipolar216 operator *(Unipolar216 x, Unipolar216 y)
		{
			return x.internalValue * y.internalValue;
		}
		public static Unipolar216 operator -(Unipolar216 x, Unipolar216 y)
		{
			return x.internalValue - y.internalValue;
		}

		public static object Parse(string value)
		{
            if (string.IsNullOrWhiteSpace(value))
            {
                // Blank input yields MinValue as a double, which is 0.
                return (double)MinValue;
            }

            double result;
            try
            {
                result = double.Parse(value, CultureInfo.InvariantCulture);
                // The assignment runs the range check, so negative, too large or unparsable text
                // ends in the catch and yields 0; otherwise the unrounded parsed double is
                // returned.
                Unipolar216 x = result;
            }
            catch (Exception)
            {
                result = MinValue;
            }
            return result;
		}

        public static byte[] Serialize(Unipolar216 unipolar216)
        {
            // Multiplies by 163.84 and rounds, so 50.0 becomes raw 8192. 399.9939 × 163.84 ≈
            // 65535.0006, which rounds to 65535.
            return BitConverter.GetBytes((ushort)Math.Round(unipolar216.internalValue * RawValueOf1Percent));
        }

		public override bool Equals(object obj)
		{
            if (obj == null)
            {
                return false;
            }

            return obj is Unipolar216 && this.Equals((Unipolar216)obj);
		}

		public override int GetHashCode()
		{
			return internalValue.GetHashCode();
		}

		public override string ToString()
		{
			return internalValue.ToString(CultureInfo.InvariantCulture);
		}

		private static Unipolar216 GetUpperBound()
		{
			return 399.9939;
		}

        private static bool IsInitialized()
        {
            // Only MaxValue is tested, because MinValue is zero even after setup.
            return !NumericsExtension.DoubleEquals(0, (double)MaxValue);
        }
	}
}
