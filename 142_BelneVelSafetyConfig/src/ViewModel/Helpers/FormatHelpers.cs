using System;
using System.Collections.ObjectModel;
using System.Globalization;

using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;

namespace BelneVel.SafetyConfig.ViewModel.Helpers
{
    /// <summary>
    /// This is a container to declare useful format helpers as properties and methods.
    /// </summary>
    public static class FormatHelpers
    {
        /// <summary>
        /// Format string for adjacent value and unit.
        /// </summary>
        public const string ValueUnitFormatString = "{0} {1}";


        /// <summary>
        /// uses no number format - Invariant Culture is used always
        /// </summary>
        public static NumberFormatInfo ParamNumberFormat = CultureInfo.InvariantCulture.NumberFormat;


        /// <summary>
        /// Concatenates the text and unit into a single string.
        /// </summary>
        /// <param name="text">The text to concatenate which can not be null.</param>
        /// <param name="unit">The unit to concatenate which can not be null.</param>
        /// <returns>Both concatenated to a single string.</returns>
        public static string ConcatTextUnit([CanBeEmpty]string text, [CanBeEmpty]string unit)
        {
            // Null throws, but an empty string is allowed, as the CanBeEmpty attributes state.
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            if (unit == null)
            {
                throw new ArgumentNullException("unit");
            }

            // A degree sign is appended without a space, e.g. "90°". Any other unit gets a space,
            // e.g. "12.5 mm". An empty unit leaves a trailing space: "5 ".
            if (unit == "°")
            {
                return text + unit;
            }
            else
            {
                return String.Format(CultureInfo.InvariantCulture, ValueUnitFormatString, text, unit);
            }
        }


        /// <summary>
        /// Concatenates the value and unit into a single string.
        /// </summary>
        /// <param name="value">The value to be used which is not allowed to be NaN or infinity.</param>
        /// <param name="unit">The unit to concatenate which can not be null.</param>
        /// <returns>Both concatenated to a single string.</returns>
        public static string ConcatValueUnit(double value, [CanBeEmpty]string unit)
        {
            // NaN and infinity are rejected before any formatting.
            if (Double.IsNaN(value) || Double.IsInfinity(value))
            {
                throw new ArgumentException("value");
            }
            if (unit == null)
            {
                throw new ArgumentNullException("unit");
            }

            // The invariant culture always uses '.' as the decimal separator, e.g. 0.5 becomes
            // "0.5".
            return ConcatTextUnit(value.ToString(CultureInfo.InvariantCulture), unit);
        }


        /// <summary>
        /// Concatenates the value and unit into a single string.
        /// </summary>
        /// <param name="value">The value to be used which is not allowed to be NaN or infinity.</param>
        /// <param name="accuracy">The accuracy to round the value which must be 0 or greater.</param>
        /// <param name="unit">The unit to concatenate which can not be null.</param>
        /// <returns>Both concatenated to a single string.</returns>
        public static string ConcatValueUnit(double value, [Range(Int32.MinValue, Int32.MaxValue)]int accuracy, [CanBeEmpty]string unit)
        {
            if (Double.IsNaN(value) || Double.IsInfinity(value))
            {
                throw new ArgumentException("value");
            }
            if (unit == null)
            {
                throw new ArgumentNullException("unit");
            }

            // This overload formats through ValueUnitFormatString directly instead of
            // ConcatTextUnit. A degree unit therefore gets a space here, e.g. "90 °".
            double roundedValue = SCHelpers.RoundNumber(value, accuracy);

            return String.Format(CultureInfo.InvariantCulture, ValueUnitFormatString, roundedValue, unit);
        }


        /// <summary>
        /// Return the current double value data value and it's unit as concatenated string.
        /// </summary>
        /// <param name="currentValue">The current value.</param>
        /// <param name="unit">The unit.</param>
        /// <param name="accuracy">The accuracy of double value.</param>
        /// <returns>Formatted string</returns>
        [ExcludeFromAutomaticTest]
        public static string FormatDoubleValueData(string currentValue, string unit, int accuracy)
        {
            double result;
            // NumberStyles.Any with the invariant format accepts thousands separators, exponents
            // and currency symbols, so "1,000" parses as 1000. Text that cannot be parsed is
            // returned unchanged, without a unit.
            if (Double.TryParse(currentValue, NumberStyles.Any, ParamNumberFormat, out result))
            {
                return ConcatValueUnit(result, accuracy, unit);
            }
            else
            {
                return currentValue;
            }
        }


        /// <summary>
        /// Gets the label for a given enum value.
        /// </summary>
        /// <param name="currentValue">The value configured in the parameters list.</param>
        /// <param name="enumValues">A list of the label items.</param>
        /// <returns>Formatted string</returns>
        [ExcludeFromAutomaticTest]
        public static string FormatEnumValueData(string currentValue, ReadOnlyCollection<IEnumValue> enumValues)
        {
            // is the value on the list of enum values?
            foreach (IEnumValue pair in enumValues)
            {
                // An exact, case-sensitive match on a label wins over reading the text as a
                // number. enumValues must not be null.
                if (String.Equals(pair.Label, currentValue))
                {
                    // the value on the list has been found, we are finished
                    return pair.Label;
                }
            }
            // otherwise the value could be an integer we have to convert
            uint value;
            // Negative or fractional text fails here and is returned unchanged.
            if (!UInt32.TryParse(currentValue, NumberStyles.Any, ParamNumberFormat, out value))
            {
                // unsuccessful parse
                return currentValue;
            }

            // search for the label of the parsed value
            foreach (IEnumValue pair in enumValues)
            {
                if (pair.Value == value)
                {
                    return pair.Label;
                }
            }

            // A number that matches none of the listed values is returned as it was given.
            return currentValue;
        }


        /// <summary>
        /// Return the current double value data value and it's unit as concatenated string.
        /// </summary>
        /// <param name="valueData">The value data which had been changed.</param>
        /// <returns>Formatted string</returns>
        public static string FormatValueData(IDoubleValueData valueData)
        {
            if (valueData == null)
            {
                throw new ArgumentNullException("valueData");
            }

            // This goes through the rounding overload, so a degree unit is written with a space.
            return ConcatValueUnit(valueData.Value, valueData.Accuracy, valueData.Unit);
        }


        /// <summary>
        /// Return the actual value of the enum value data item.
        /// </summary>
        /// <param name="valueData">The value data which had been changed.</param>
        /// <returns>Formatted string</returns>
        public static string FormatValueData(IEnumValueData valueData)
        {
            if (valueData == null)
            {
                throw new ArgumentNullException("valueData");
            }

            // CurrentEnumValue must be set, because its Label is read without a check.
            return valueData.CurrentEnumValue.Label;
        }


        /// <summary>
        /// Return the current unsigned integer value data value and it's unit as concatenated string.
        /// </summary>
        /// <param name="valueData">The value data which had been changed.</param>
        /// <returns>Formatted string</returns>
        public static string FormatValueData(IUIntValueData valueData)
        {
            if (valueData == null)
            {
                throw new ArgumentNullException("valueData");
            }

            // The unit is always appended, so an empty unit leaves a trailing space.
            // FormatValueDataWithUnit omits the unit instead.
            return String.Format(CultureInfo.InvariantCulture, ValueUnitFormatString, valueData.Value, valueData.Unit);
        }


        /// <summary>
        /// Return the current signed integer value data value and it's unit as concatenated string.
        /// </summary>
        /// <param name="valueData">The value data which had been changed.</param>
        /// <returns>Formatted string</returns>
        public static string FormatValueData(IIntValueData valueData)
        {
            if (valueData == null)
            {
                throw new ArgumentNullException("valueData");
            }

            return String.Format(CultureInfo.InvariantCulture, ValueUnitFormatString, valueData.Value, valueData.Unit);
        }


        /// <summary>
        /// Return the current value data value and it's unit as concatenated string.
        /// </summary>
        /// <param name="valueData">The value data which had been changed.</param>
        /// <returns>Formatted string</returns>
        [ExcludeFromAutomaticTest]
        public static string FormatValueData(IValueData valueData)
        {
            if (valueData == null)
            {
                throw new ArgumentNullException("valueData");
            }

            // The type checks run in order, so an object that implements more than one of these
            // interfaces is formatted by the first match.
            IDoubleValueData doubleValuedata = valueData as IDoubleValueData;
            if (doubleValuedata != null)
            {
                return FormatValueData(doubleValuedata);
            }

            IEnumValueData enumValueData = valueData as IEnumValueData;
            if (enumValueData != null)
            {
                return FormatValueData(enumValueData);
            }

            IUIntValueData uintValuedata = valueData as IUIntValueData;
            if (uintValuedata != null)
            {
                return FormatValueData(uintValuedata);
            }

            IIntValueData intValuedata = valueData as IIntValueData;
            if (intValuedata != null)
            {
                return FormatValueData(intValuedata);
            }

            // Any other value data type is shown as its raw CurrentValue.
            return valueData.CurrentValue;
        }


        /// <summary>
        /// Return the current value data value and it's unit as concatenated string.
        /// </summary>
        /// <param name="valueData">The value data which had been changed.</param>
        /// <param name="currentValue">The current value.</param>
        /// <returns>Formatted string</returns>
        [ExcludeFromAutomaticTest]
        public static string FormatValueData(IValueData valueData, string currentValue)
        {
            if (valueData == null)
            {
                throw new ArgumentNullException("valueData");
            }

            IDoubleValueData doubleValuedata = valueData as IDoubleValueData;
            if (doubleValuedata != null)
            {
                // Here the given currentValue string is formatted, not the value stored in
                // valueData.
                return FormatDoubleValueData(currentValue, doubleValuedata.Unit, doubleValuedata.Accuracy);
            }

            IEnumValueData enumValueData = valueData as IEnumValueData;
            if (enumValueData != null)
            {
                return FormatEnumValueData(currentValue, enumValueData.EnumValues);
            }

            IUIntValueData uintValuedata = valueData as IUIntValueData;
            if (uintValuedata != null)
            {
                return FormatValueDataWithUnit(currentValue, uintValuedata.Unit);
            }

            IIntValueData intValuedata = valueData as IIntValueData;
            if (intValuedata != null)
            {
                return FormatValueDataWithUnit(currentValue, intValuedata.Unit);
            }

            return currentValue;
        }


        /// <summary>
        /// Return the current value data value and it's unit as concatenated string.
        /// </summary>
        /// <param name="currentValue">The current value.</param>
        /// <param name="unit">The unit.</param>
        /// <returns>Formatted string</returns>
        [ExcludeFromAutomaticTest]
        public static string FormatValueDataWithUnit(string currentValue, string unit)
        {
            // A null or empty unit returns the value alone, with no trailing space.
            if (!String.IsNullOrEmpty(unit))
            {
                return String.Format(CultureInfo.InvariantCulture, ValueUnitFormatString, currentValue, unit);
            }
            else
            {
                return currentValue;
            }
        }

        /// <summary>
        /// Decides whether a valueData instance could be converted to valueToSet by special data type conversion in SetValue.
        /// </summary>
        /// <param name="valueData">The value data instance </param>
        /// <param name="valueToSet"> a String to be converted eventually to the value data type</param>
        /// <returns>True if the string can be converted, otherwise false.</returns>
        [ExcludeFromAutomaticTest]
        public static bool IsConvertible(IValueData valueData, string valueToSet)
        {

            // A null or unparseable string returns false, using the same NumberStyles.Any rules as
            // the formatting code.
            if (valueData is IDoubleValueData)
            {
                double doubleResult;
                return (double.TryParse(valueToSet, NumberStyles.Any, ParamNumberFormat, out doubleResult));
            }
            IEnumValueData enumValueData = valueData as IEnumValueData;
            if (enumValueData != null)
            {
                // if tags exist enum Value could be parsed to its tag - Tags are mandatory after migration 

                if (!String.IsNullOrEmpty(enumValueData.EnumValues[0].Tag))
                {
                    foreach (IEnumValue o in enumValueData.EnumValues)
                    {
                        // Tags are compared ignoring case. Labels are not accepted here, unlike in
                        // FormatEnumValueData.
                        if (valueToSet.Equals(o.Tag, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
                uint uintResult;
                // Only NumberStyles.Integer is allowed for enums, which is stricter than for plain
                // uint values. Any uint is accepted, whether or not it is one of the listed
                // values.
                return (uint.TryParse(valueToSet, NumberStyles.Integer, CultureInfo.InvariantCulture, out uintResult));
            }
            if (valueData is IUIntValueData)
            {
                uint uintResult;
                return (uint.TryParse(valueToSet, NumberStyles.Any, FormatHelpers.ParamNumberFormat, out uintResult));
            }
            if (valueData is IIntValueData)
            {
                int intResult;
                return (int.TryParse(valueToSet, NumberStyles.Any, FormatHelpers.ParamNumberFormat, out intResult));
            }

            // Value data of any other type accepts any string.
            return true;
        }


    }
}
