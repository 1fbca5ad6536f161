/*
 * Static conversions between strings and values for KRL text, all using the invariant culture.
 * Most parse methods come in pairs: one throws on bad input, and the other returns the given
 * default.
 */
using System;
using System.Globalization;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.Krl
{
    public static class KrlConvert
    {
        /// <summary>
        /// Math.Round rounds midpoints to the even number by default, so "2.5" gives 2 and "3.5"
        /// gives 4.
        /// </summary>
        public static int DoubleStringToInt(string val)
        {
            var d = double.Parse(val, NumberFormatInfo.InvariantInfo);
            return (int)Math.Round(d);
        }

        /// <summary>
        /// A length of 0 passes the check. PadRight only pads and never cuts, so ("AB", 4) gives
        /// "AB  " in quotes, and longer values are kept whole.
        /// </summary>
        public static string GetKrlString(string val, int krlLenght)
        {
            if (krlLenght < 0)
            {
                throw new ArgumentException("Length has to be greater than 0.", nameof(krlLenght));
            }

            return $"\"{val.PadRight(krlLenght, ' ')}\"";
        }

        public static bool ToBool(string val)
        {
            return bool.Parse(val);
        }

        public static bool ToBool(string val, bool defaultVal)
        {
            return bool.TryParse(val, out var result) ? result : defaultVal;
        }

        public static double ToDouble(string val)
        {
            return double.Parse(val, NumberFormatInfo.InvariantInfo);
        }

        public static double ToDouble(string val, double defaultVal)
        {
            return double.TryParse(
                val,
                NumberStyles.Float,
                NumberFormatInfo.InvariantInfo,
                out var result) ? result : defaultVal;
        }

        /// <summary>
        /// Only the three enum types tested below are parsed. Any other T returns defaultVal. The
        /// input is trimmed, upper-cased and stripped of '#', so " #abc " is parsed as "ABC".
        /// </summary>
        public static T ToEnum<T>(string val, T defaultVal)
        {
            try
            {
                if (typeof(ApproximationModes) == defaultVal.GetType())
                {
                    return (T)Enum.Parse(typeof(ApproximationModes), val.Trim().ToUpper().Replace("#", string.Empty));
                }

                if (typeof(Orientations) == defaultVal.GetType())
                {
                    return (T)Enum.Parse(typeof(Orientations), val.Trim().ToUpper().Replace("#", string.Empty));
                }

                if (typeof(CircTypes) == defaultVal.GetType())
                {
                    return (T)Enum.Parse(typeof(CircTypes), val.Trim().ToUpper().Replace("#", string.Empty));
                }
            }
            catch (ArgumentException)
            {
            }

            return defaultVal;
        }

        public static int ToInt(string val)
        {
            return int.Parse(val, NumberFormatInfo.InvariantInfo);
        }

        public static int ToInt(string val, int defaultVal)
        {
            return int.TryParse(val, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out var result) ?
                result : defaultVal;
        }

        public static string ToString(double val)
        {
            // Any fractional part of at least 1e-6 prints with up to six decimals, otherwise one
            // decimal is forced. For example, 2.0 gives "2.0", 2.5 gives "2.5" and 1.0000001 gives
            // "1.0", while 0.9999999 takes the first branch and prints as "1".
            var remainder = Math.Abs(val % 1.0);
            return remainder >= 0.000001 ?
                string.Format(CultureInfo.InvariantCulture, "{0:0.######}", val) :
                string.Format(NumberFormatInfo.InvariantInfo, "{0:0.0}", val);
        }

        public static string ToString(int val)
        {
            return val.ToString(NumberFormatInfo.InvariantInfo);
        }

        public static string ToString(bool val)
        {
            // Gives "True" or "False" with a capital letter.
            return val.ToString(CultureInfo.InvariantCulture);
        }
    }
}
