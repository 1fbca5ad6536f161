/*
 * Converts between enum values and their XML text. ParseEnum falls back to
 * SerializerHelper.Unexpected when the text does not parse, and ToXmlString does the same for a
 * value whose invariant name is "Unknown".
 */
using System;
using System.Globalization;
using BelneVel.CoreUtil.IO;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations
{
  internal static class EnumHelper
  {
    #region Methods

      public static TEnum ParseEnum<TEnum>(this string value, TEnum unknown)
          where TEnum : struct, IComparable, IFormattable, IConvertible
      {
          // When parsing fails, the fallback value and the raw text go to
          // SerializerHelper.Unexpected, and its result is returned.
          if (!EnumUtil.TryParse<TEnum>(value, out var result))
              return SerializerHelper.Unexpected(unknown, value);

          return result;
      }

    #endregion

    #region Extensions

    public static string ToXmlString<TEnum>(this TEnum value)
      where TEnum : struct, IComparable, IFormattable, IConvertible
    {
      // Any name other than "Unknown" is returned as-is.
      return value.ToString(CultureInfo.InvariantCulture) != "Unknown" ?
        value.ToString(CultureInfo.InvariantCulture) :
        SerializerHelper.Unexpected<string>("Unknown", value);
    }

    #endregion
  }
}
