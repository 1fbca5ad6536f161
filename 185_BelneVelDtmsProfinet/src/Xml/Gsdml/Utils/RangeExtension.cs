using JetBrains.Annotations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Utils
{
  public static class RangeExtension
  {
    /// <summary>
    ///   Checks if the given value is inside the defined range.
    ///   If no range is defined, the given value is assumed to be valid.
    /// </summary>
    /// <param name="values">The defined values.</param>
    /// <param name="value">The value.</param>
    /// <returns></returns>
    public static bool IsDoubleValueInDoubleRange(
        [NotNull] this Range<double> values,
        [CanBeNull] object value)
    {
      double val;

      // A null value gives a null string, which TryParse rejects, so null counts as valid.
      var isValidDouble = double.TryParse(value?.ToString(), out val);
      var isValueInRange = false;
      if (isValidDouble)
      {
        // The check is exact membership in the expanded Values list, so it only works for ranges
        // that Values can expand into whole numbers.
        if (values.Values.Contains(val))
          isValueInRange = true;
      }
      else
      {
        isValueInRange = true;
      }
      return isValueInRange;
    }
  }
}
