/*
 * Turns attribute strings into typed configuration values. Nullable targets are unwrapped to their
 * underlying type first. Numbers, booleans and the various space-separated composite types each
 * have their own parser, and any type not matched falls through to Enum.Parse. Convert<T> is the
 * typed entry point and casts the boxed result. Doubles are parsed with the invariant culture, so
 * "1.5" means one and a half on any machine.
 */
using Landalia.MachineConfig.Catalogs.Machines;
using Landalia.MachineConfig.Model;
using System;
using System.Globalization;
using System.Linq;

namespace Landalia.MachineConfig.Files {
    internal class CustomTypeConverter {

        /// <summary>
        /// String targets return the input unchanged, before any Nullable unwrapping.
        /// </summary>
        public static object Convert(Type conversionType, string value) {
            if (conversionType == typeof(string)) {
                return value;
            }
            
            // For a target such as int?, the target becomes int. The boxed int that comes back
            // still unboxes to int? in Convert<T>. An empty string is not treated as null; it
            // reaches the underlying type's parser.
            if (conversionType.IsGenericType && conversionType.GetGenericTypeDefinition() == typeof(Nullable<>)) {
                conversionType = Nullable.GetUnderlyingType(conversionType);
            }
            if (conversionType == typeof(double)) {
                return double.Parse(value, CultureInfo.InvariantCulture);
            }
            if (conversionType == typeof(int)) {
                return int.Parse(value, CultureInfo.InvariantCulture);
            }
            if (conversionType == typeof(bool)) {
                // ParseBoolean accepts both "true"/"false" and integers.
                return ParseBoolean(value);
            }
            if (conversionType == typeof(Tripple)) {
                return CreateVector(value);
            }
            if (conversionType == typeof(XTorqueCharLine)) {
                return CreateXTorqueCharLine(value);
            }
            if (conversionType == typeof(YTorqueCharLine)) {
                return CreateYTorqueCharLine(value);
            }
            if (conversionType == typeof(Fraction)) {
                return CreateFraction(value);
            }
            if (conversionType == typeof(Inertia)) {
                return CreateInertia(value);
            }
            if (conversionType == typeof(AxisRange)) {
                return CreateAxisRange(value);
            }
            if (conversionType == typeof(Range)) {
                return CreateRange(value);
            }
            if (conversionType == typeof(Frame)) {
                return CreateFrame(value);
            }
            // Array values are split on single spaces, so "1 2 3" gives three elements. Two spaces
            // in a row yield an empty entry, which fails to parse.
            if (conversionType == typeof(int[])) {
                return value.Split(' ').Select(int.Parse).ToArray();
            }
            if (conversionType == typeof(double[])) {
                return value.Split(' ').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            }
            if (conversionType == typeof(SupplyVoltage)) {
                // Any leading run of '#' and 'S' characters is stripped. Enum.Parse then matches
                // the rest against member names.
                return Enum.Parse(conversionType, value.TrimStart('#', 'S'));
            }
            if (conversionType == typeof(PolynomialCoefficients)) {
                return CreatePolynomialCoefficients(value);
            }
            // Every remaining type is assumed to be an enum. Enum.Parse throws ArgumentException
            // for a non-enum type or an unknown name.
            return Enum.Parse(conversionType, value);
        }

        /// <summary>
        /// Needs at least three numbers (X Y Z); fewer throw IndexOutOfRangeException. A, B and C
        /// are filled in that order only when present, so "1 2 3 90" sets A to 90 and leaves B and
        /// C at their defaults. Tokens beyond the sixth are ignored.
        /// </summary>
        static Frame CreateFrame(string value) {
            var coordinates = value.Split(' ');
            var frame = new Frame { X = double.Parse(coordinates[0], CultureInfo.InvariantCulture), Y = double.Parse(coordinates[1], CultureInfo.InvariantCulture), Z = double.Parse(coordinates[2], CultureInfo.InvariantCulture) };
            if (coordinates.Length > 3) {
                frame.A = double.Parse(coordinates[3], CultureInfo.InvariantCulture);
            }
            if (coordinates.Length > 4) {
                frame.B = double.Parse(coordinates[4], CultureInfo.InvariantCulture);
            }
            if (coordinates.Length > 5) {
                frame.C = double.Parse(coordinates[5], CultureInfo.InvariantCulture);
            }
            return frame;
        }

        /// <summary>
        /// Takes the first two tokens as lower and upper bounds, and ignores any further tokens.
        /// </summary>
        static AxisRange CreateAxisRange(string value) {
            var values = value.Split(' ');
            return new AxisRange {
                Lower = double.Parse(values[0], CultureInfo.InvariantCulture),
                Upper = double.Parse(values[1], CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// Same layout as AxisRange: the first token is Min, the second is Max.
        /// </summary>
        static Range CreateRange(string value) {
            var values = value.Split(' ');
            return new Range {
                Min = double.Parse(values[0], CultureInfo.InvariantCulture),
                Max = double.Parse(values[1], CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// Sixteen values fill the coefficients with the first index varying fastest. The first
        /// four go to P11..P41, so the fifth value lands in P12 and the last in P44.
        /// </summary>
        static PolynomialCoefficients CreatePolynomialCoefficients(string value) {
            var values = value.Split(' ');
            return new PolynomialCoefficients {
                P11 = double.Parse(values[0], CultureInfo.InvariantCulture),
                P21 = double.Parse(values[1], CultureInfo.InvariantCulture),
                P31 = double.Parse(values[2], CultureInfo.InvariantCulture),
                P41 = double.Parse(values[3], CultureInfo.InvariantCulture),
                P12 = double.Parse(values[4], CultureInfo.InvariantCulture),
                P22 = double.Parse(values[5], CultureInfo.InvariantCulture),
                P32 = double.Parse(values[6], CultureInfo.InvariantCulture),
                P42 = double.Parse(values[7], CultureInfo.InvariantCulture),
                P13 = double.Parse(values[8], CultureInfo.InvariantCulture),
                P23 = double.Parse(values[9], CultureInfo.InvariantCulture),
                P33 = double.Parse(values[10], CultureInfo.InvariantCulture),
                P43 = double.Parse(values[11], CultureInfo.InvariantCulture),
                P14 = double.Parse(values[12], CultureInfo.InvariantCulture),
                P24 = double.Parse(values[13], CultureInfo.InvariantCulture),
                P34 = double.Parse(values[14], CultureInfo.InvariantCulture),
                P44 = double.Parse(values[15], CultureInfo.InvariantCulture)
            };
        }

        public static T Convert<T>(string value) {
            return (T)Convert(typeof(T), value);
        }

        /// <summary>
        /// Numerator and denominator are parsed as integers, so "3 4" becomes 3/4.
        /// </summary>
        static Fraction CreateFraction(string value) {
            var values = value.Split(' ');
            return new Fraction { Numerator = int.Parse(values[0]), Denominator = int.Parse(values[1]) };
        }
        static Inertia CreateInertia(string value) {
            var values = value.Split(' ');
            return new Inertia {
                Xx = double.Parse(values[0], CultureInfo.InvariantCulture),
                Yy = double.Parse(values[1], CultureInfo.InvariantCulture),
                Zz = double.Parse(values[2], CultureInfo.InvariantCulture)
            };
        }
        /// <summary>
        /// This is the only composite parser that checks its token count: anything other than
        /// exactly three numbers raises FormatException.
        /// </summary>
        static Tripple CreateVector(string value) {
            var values = value.Split(' ');
            if (values.Length != 3) {
                throw new FormatException($"The value {value} has an invalid format");
            }
            return new Tripple {
                First = double.Parse(values[0], CultureInfo.InvariantCulture),
                Second = double.Parse(values[1], CultureInfo.InvariantCulture),
                Third = double.Parse(values[2], CultureInfo.InvariantCulture)
            };
        }
        /// <summary>
        /// Reads seven values into X1..X7; extra tokens are ignored. CreateYTorqueCharLine below
        /// follows the same layout for Y1..Y7.
        /// </summary>
        static XTorqueCharLine CreateXTorqueCharLine(string value) {
            var values = value.Split(' ');
            return new XTorqueCharLine {
                X1 = double.Parse(values[0], CultureInfo.InvariantCulture),
                X2 = double.Parse(values[1], CultureInfo.InvariantCulture),
                X3 = double.Parse(values[2], CultureInfo.InvariantCulture),
                X4 = double.Parse(values[3], CultureInfo.InvariantCulture),
                X5 = double.Parse(values[4], CultureInfo.InvariantCulture),
                X6 = double.Parse(values[5], CultureInfo.InvariantCulture),
                X7 = double.Parse(values[6], CultureInfo.InvariantCulture),
            };
        }
        static YTorqueCharLine CreateYTorqueCharLine(string value) {
            var values = value.Split(' ');
            return new YTorqueCharLine {
                Y1 = double.Parse(values[0], CultureInfo.InvariantCulture),
                Y2 = double.Parse(values[1], CultureInfo.InvariantCulture),
                Y3 = double.Parse(values[2], CultureInfo.InvariantCulture),
                Y4 = double.Parse(values[3], CultureInfo.InvariantCulture),
                Y5 = double.Parse(values[4], CultureInfo.InvariantCulture),
                Y6 = double.Parse(values[5], CultureInfo.InvariantCulture),
                Y7 = double.Parse(values[6], CultureInfo.InvariantCulture),
            };
        }

        /// <summary>
        /// First tries "true"/"false" in any case. Then any integer counts, with nonzero meaning
        /// true: "2" gives true and "0" gives false. Anything else reaches bool.Parse, which throws
        /// FormatException.
        /// </summary>
        static bool ParseBoolean(string value) {
            if (bool.TryParse(value, out bool result)) {
                return result;
            }

            if (int.TryParse(value, out int intValue)) {
                return intValue != 0;
            }

            return bool.Parse(value);
        }
    }
}
