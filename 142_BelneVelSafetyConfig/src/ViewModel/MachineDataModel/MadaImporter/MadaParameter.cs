/*
 * Writes one text value into a parameter's value data and throws if the value data then reports an
 * error. For enumeration data whose first enum value has a non-empty tag, the text is compared
 * case-insensitively with each tag, and a match assigns that enum value. Otherwise, or when no tag
 * matches, the text is written to CurrentValue unchanged.
 */
using System;
using System.Globalization;

using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.ValueData;

namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel.MadaImporter
{
  internal class MadaParameter
  {
    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="valueData">The value data.</param>
    /// <param name="valueString">The value string.</param>
    /// <exception cref="System.ArgumentNullException">
    /// valueData
    /// or
    /// valueString
    /// </exception>
    /// <exception cref="BelneVel.SafetyConfig.Common.SafetyConfigException">Could not write machine data parameter with id '{0}'. Error: {1}</exception>
    [ExcludeFromAutomaticTest]
    internal static void SetValue(IInternalValueData valueData, string valueString)
    {
      if(valueData == null)
      {
        throw new ArgumentNullException(nameof(valueData));
      }

      if(valueString == null)
      {
        throw new ArgumentNullException(nameof(valueString));
      }

      var enumValueData = valueData as EnumValueData;
      if(enumValueData == null)
      {
        valueData.CurrentValue = valueString;
      }
      else
      {
        var enumValueFound = false;
        // Only the first enum value's Tag decides whether tag matching is tried at all.
        if(!string.IsNullOrEmpty(enumValueData.EnumValues[0].Tag))
        {
          for (var i = 0; i < enumValueData.EnumValues.Count; i++)
          {
            var enumValue = enumValueData.EnumValues[i];
            // The loop does not stop at a match, so if several tags match, the last one's value is
            // kept.
            if(!valueString.Equals(enumValue.Tag, StringComparison.OrdinalIgnoreCase))
            {
              continue;
            }

            enumValueData.Value = enumValue.Value;
            enumValueFound = true;
          }
        }

        if(!enumValueFound)
        {
          // Unmatched text still goes to CurrentValue, so the value data's own validation decides
          // whether it is accepted.
          valueData.CurrentValue = valueString;
        }
      }

      // Errors show up through HasError after the assignment and are raised with the parameter id
      // and the error text.
      if(valueData.HasError)
      {
        throw new SafetyConfigException(string.Format(CultureInfo.InvariantCulture, "Could not write machine data parameter with id '{0}'. Error: {1}", valueData.Parameter.Id, valueData.Error));
      }
    }
  }
}
