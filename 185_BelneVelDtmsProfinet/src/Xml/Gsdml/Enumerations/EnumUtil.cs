using System;
using System.ComponentModel;
using System.Reflection;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations
{
  /// <summary>
  /// Parses the GSDML spelling of an enumeration value: the value's Description where it has one
  /// (the file spelling, e.g. "100BASETXFD" or a name with a space), else its name.
  /// </summary>
  internal static class EnumUtil
  {
    public static bool TryParse<TEnum>(string value, out TEnum result)
        where TEnum : struct
    {
      if (value != null)
      {
        foreach (var field in typeof(TEnum).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
          var description = field.GetCustomAttribute<DescriptionAttribute>()?.Description;
          if (string.Equals(description, value, StringComparison.Ordinal))
          {
            result = (TEnum)field.GetValue(null);
            return true;
          }
        }

        if (Enum.TryParse(value, false, out result) && Enum.IsDefined(typeof(TEnum), result))
        {
          return true;
        }
      }

      result = default(TEnum);
      return false;
    }
  }
}
