/*
 * Checks whether a value read from machine data files differs from a parameter's current value
 * and, when it does, appends a ParameterCompareData holding the parameter with its old and new
 * values as invariant-culture text. The typed overloads compare doubles within a tolerance and
 * integers exactly. The string overload parses the text according to the runtime type of the value
 * data and forwards to them, or matches enumerations by tag or by number itself. Nothing is added
 * when the values match, so the caller's list collects only differences.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.MachineData;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.ValueData;

namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel.MadaComparer
{
    internal class MachineDataComparer
    {
        /// <summary>
        /// Both arguments are mandatory; the list is only appended to, so one list can collect
        /// differences from many calls.
        /// </summary>
        internal static void CompareValue(DoubleValueData valueData, Double value, ICollection<ParameterCompareData> diffList)
        {
            if (valueData == null)
            {
                throw new ArgumentNullException("valueData");
            }

            if (diffList == null)
            {
                throw new ArgumentNullException("diffList");
            }

            double oldValue = valueData.Value;
            // The tolerance is 10 raised to Accuracy: an Accuracy of -2 gives 0.01, so 1.004
            // against 1.0 counts as equal while 1.02 is reported.
            double eps = Math.Pow(10, valueData.Accuracy);

            // Written as a negated less-than so that a NaN on either side, which fails every
            // comparison, is reported as a difference instead of counting as equal.
            if (!(Math.Abs(value - oldValue) < eps))
            {
                // The new text is rounded to the parameter's accuracy, while the old value is
                // written as stored.
                diffList.Add(new ParameterCompareData(valueData,
                    oldValue.ToString(CultureInfo.InvariantCulture), value.RoundNumber(valueData.Accuracy).ToString(CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>
        /// The integer overloads compare exactly, with no tolerance.
        /// </summary>
        internal static void CompareValue(IntValueData valueData, int value, ICollection<ParameterCompareData> diffList)
        {
            if (valueData == null)
            {
                throw new ArgumentNullException("valueData");
            }

            if (diffList == null)
            {
                throw new ArgumentNullException("diffList");
            }

            int oldValue = valueData.Value;

            if (value != oldValue)
            {
                diffList.Add(new ParameterCompareData(valueData,
                    oldValue.ToString(CultureInfo.InvariantCulture), value.ToString(CultureInfo.InvariantCulture)));
            }
        }

        internal static void CompareValue(UIntValueData valueData, uint value, ICollection<ParameterCompareData> diffList)
        {
            if (valueData == null)
            {
                throw new ArgumentNullException("valueData");
            }

            if (diffList == null)
            {
                throw new ArgumentNullException("diffList");
            }

            uint oldValue = valueData.Value;

            if (value != oldValue)
            {
                diffList.Add(new ParameterCompareData(valueData,
                    oldValue.ToString(CultureInfo.InvariantCulture), value.ToString(CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>
        /// Entry point for text read from files: it is parsed with the invariant culture according
        /// to the runtime type of valueData, so a decimal point, not a comma, is expected.
        /// </summary>
        internal static void CompareValue(IInternalValueData valueData, String value, ICollection<ParameterCompareData> diffList)
        {
            if (valueData == null)
            {
                throw new ArgumentNullException("valueData");
            }

            if (diffList == null)
            {
                throw new ArgumentNullException("diffList");
            }

            if (valueData is DoubleValueData)
            {
                var dblVal = Double.Parse(value, CultureInfo.InvariantCulture);
                CompareValue((DoubleValueData)valueData, dblVal, diffList);
            }
            else if (valueData is EnumValueData)
            {
                // EnumValueData is tested before UIntValueData, so any enum value data takes this
                // tag-and-label path even if it would also pass the later uint test.
                var enumVal = (EnumValueData)valueData;
                bool stringFound = false;
                // Tags are searched only when the first enum entry has one; otherwise the text
                // goes straight to the numeric fallback below.
                if (!String.IsNullOrEmpty(enumVal.EnumValues[0].Tag))
                {
                    foreach (IEnumValue item in enumVal.EnumValues)
                    {
                        // Matching ignores case and stops at the first tag found; stringFound is
                        // set even when the value is unchanged, so the numeric fallback is
                        // skipped.
                        if (value.Equals(item.Tag, StringComparison.OrdinalIgnoreCase))
                        {
                            stringFound = true;
                            uint oldVal = enumVal.Value;
                            if (item.Value == oldVal)
                            {
                                break;
                            }

                            // Enumeration differences are reported by label, not by number.
                            diffList.Add(new ParameterCompareData(enumVal,
                                enumVal.CurrentEnumValue.Label, item.Label));
                            break;
                        }
                    }
                }

                // Fallback: the text is taken as the numeric enum value, e.g. "3" is parsed and
                // looked up among the parameter's values; text that is not a uint, or a number
                // with no entry, raises a SafetyConfigException naming the parameter id.
                if (stringFound == false)
                {
                    uint enumVal2;
                    if (!uint.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out enumVal2))
                    {
                        throw new SafetyConfigException(String.Format(CultureInfo.InvariantCulture, "Could not match enumeration parameter '{0}' to value or tag value '{1}'.", enumVal.Parameter.Id, value));
                    }

                    var item = ((ParameterEnum)enumVal.Parameter).GetEnumValueObject(enumVal2);
                    if (item == null)
                    {
                        throw new SafetyConfigException(String.Format(CultureInfo.InvariantCulture, "Could not match enumeration parameter '{0}' to tag value '{1}'.", enumVal.Parameter.Id, enumVal2.ToString(CultureInfo.InvariantCulture)));
                    }

                    uint oldVal = enumVal.Value;
                    if (enumVal2 != oldVal)
                    {
                        diffList.Add(new ParameterCompareData(enumVal,
                            enumVal.CurrentEnumValue.Label, item.Label));
                    }
                }
            }
            else if (valueData is UIntValueData)
            {
                // Parse throws on malformed or out-of-range text, for example "-1" for a uint
                // parameter.
                var uintVal = UInt32.Parse(value, CultureInfo.InvariantCulture);
                CompareValue((UIntValueData)valueData, uintVal, diffList);
            }
            else if (valueData is IntValueData)
            {
                var intVal = Int32.Parse(value, CultureInfo.InvariantCulture);
                CompareValue((IntValueData)valueData, intVal, diffList);
            }
            else
            {
                // Any other value data type is rejected instead of being ignored.
                throw new SafetyConfigException("Unknown value data type: " + valueData.GetType());
            }
        }
    }
}
