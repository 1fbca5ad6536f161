/*
 * Checks a value entered for a module parameter against the rules carried by the parameter's tag.
 * Validate first applies the Profinet data type of the tag's reference: a range check when the
 * boxed value is one of the listed numeric types, and a regular expression for that data type
 * otherwise. If allowed values exist, it then checks membership or range.
 * TryNumericTypeConvertToDouble chooses between the two data type checks, ValidateNumericalValue
 * compares against the type's bounds, and ValidateNonNumericalValue selects the pattern. Nothing
 * is cached, so every call is independent.
 */
namespace BelneVel.Dtms.Profinet.Infrastructure
{
    using System;
    using System.Linq;

    using BelneVel.Dtms.Common.UserInterface;
    using BelneVel.Dtms.Common.UserInterface.ModuleEditor;
    using BelneVel.Dtms.Profinet.Types;
    using BelneVel.Dtms.Profinet.UserInterface;
    using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;

    /// <summary>
    /// Static class for validating values of a parameter
    /// </summary>
    public static class ParameterValidator
    {
        /// <summary>
        /// Validate given parameter value against the rules given by the parameter
        /// </summary>
        /// <param name="parameter">The parameter to validate the value for</param>
        /// <param name="value">The value to validate</param>
        /// <returns>True if value is valid, else false</returns>
        public static bool Validate(Parameter parameter, object value)
        {
            // A null parameter or a null value is invalid; this is checked before anything else.
            if (parameter == null || value == null)
            {
                return false;
            }

            // A parameter without a tag carries no rules, so any non-null value passes.
            if (parameter.Tag == null)
            {
                return true;
            }

            // The tag must be a ParameterReference; any other tag type makes this cast throw
            // InvalidCastException.
            var refAndIndex = (ParameterReference)parameter.Tag;

            double numericalValue;

            // The data type check can only reject. A value that passes it still goes on to the
            // allowed-values check below.
            if (refAndIndex.Reference.DataTypeSpecified)
            {
                ProfinetDataType profinetType = refAndIndex.Reference.DataType;
                // Boxed numbers of the listed types are range-checked. Anything else, including
                // strings and numeric types not listed in TryNumericTypeConvertToDouble, is
                // matched as text.
                if (TryNumericTypeConvertToDouble(value, out numericalValue))
                {
                    if (!ValidateNumericalValue(numericalValue, profinetType))
                    {
                        return false;
                    }
                }
                else if (!ValidateNonNumericalValue(value.ToString(), profinetType))
                {
                    return false;
                }
            }

            // Without allowed values, passing the data type check, or having no data type, is
            // enough.
            if (refAndIndex.Reference.AllowedValues == null)
            {
                return true;
            }

            if ((parameter.Type == typeof(EnumerationValue)))
            {
                // Enumeration parameters are checked with == for membership among the parameter's
                // own Values, not by range.
                return parameter.Values.Any(candidate => candidate == value);
            }
            // Floating-point parameters are compared as double so fractions are kept; every other
            // type goes through Int64.
            if (parameter.Type == typeof(float) || parameter.Type == typeof(double))
            {
                numericalValue = Convert.ToDouble(value);
                return refAndIndex.Reference.AllowedValues.IsInRange(numericalValue);
            }
            // Convert.ToInt64 rounds fractional input and throws for values it cannot convert,
            // such as non-numeric strings, so this path expects an integer-compatible value.
            var numericalValueLong = Convert.ToInt64(value);
            return refAndIndex.Reference.AllowedValues.IsInRange(numericalValueLong);
        }

        /// <summary>
        /// Returns true only for the nine type codes listed. Byte, SByte, strings and all other
        /// types return false and leave the output at 0.
        /// </summary>
        private static bool TryNumericTypeConvertToDouble(object value, out double numericalValue)
        {
            numericalValue = 0;
            // The switch is on the runtime type of the boxed value, so each cast below matches
            // that type exactly.
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.UInt16:
                    numericalValue = Convert.ToDouble((UInt16)value);
                    break;
                case TypeCode.UInt32:
                    numericalValue = Convert.ToDouble((UInt32)value);
                    break;
                case TypeCode.UInt64:
                    numericalValue = Convert.ToDouble((UInt64)value);
                    break;
                case TypeCode.Int16:
                    numericalValue = Convert.ToDouble((Int16)value);
                    break;
                case TypeCode.Int32:
                    numericalValue = Convert.ToDouble((Int32)value);
                    break;
                case TypeCode.Int64:
                    numericalValue = Convert.ToDouble((Int64)value);
                    break;
                case TypeCode.Decimal:
                    numericalValue = Convert.ToDouble((Decimal)value);
                    break;
                case TypeCode.Double:
                    numericalValue = (Double)value;
                    break;
                case TypeCode.Single:
                    numericalValue = Convert.ToDouble((Single)value);
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Maps each composite or textual Profinet type to its pattern in
        /// ProfinetDataTypeRegularExpressions. A type without a case accepts any text.
        /// </summary>
        private static bool ValidateNonNumericalValue(String value, ProfinetDataType profinetType)
        {
            switch (profinetType)
            {
                case ProfinetDataType.L2:
                    {
                        return ProfinetDataTypeRegularExpressions.L2.IsMatch(value);
                    }

                case ProfinetDataType.V2:
                    {
                        return ProfinetDataTypeRegularExpressions.V2.IsMatch(value);
                    }

                case ProfinetDataType.Unsigned8PlusUnsigned8:
                    {
                        return ProfinetDataTypeRegularExpressions.Unsigned8PlusUnsigned8.IsMatch(value);
                    }

                case ProfinetDataType.Float32PlusUnsigned8:
                    {
                        return ProfinetDataTypeRegularExpressions.Float32PlusUnsigned8.IsMatch(value);
                    }

                case ProfinetDataType.OctetString2PlusUnsigned8:
                    {
                        return ProfinetDataTypeRegularExpressions.OctetString2PlusUnsigned8.IsMatch(value);
                    }

                case ProfinetDataType.Unsigned16_S:
                    {
                        return ProfinetDataTypeRegularExpressions.Unsigned16_S.IsMatch(value);
                    }

                case ProfinetDataType.Integer16_S:
                    {
                        return ProfinetDataTypeRegularExpressions.Integer16_S.IsMatch(value);
                    }

                case ProfinetDataType.Unsigned8_S:
                    {
                        return ProfinetDataTypeRegularExpressions.Unsigned8_S.IsMatch(value);
                    }

                case ProfinetDataType.OctetString_S:
                    {
                        return ProfinetDataTypeRegularExpressions.OctetString_S.IsMatch(value);
                    }

                case ProfinetDataType.Date:
                    {
                        return ProfinetDataTypeRegularExpressions.Date.IsMatch(value);
                    }

                case ProfinetDataType.TimeOfDayWithDateIndication:
                    {
                        return ProfinetDataTypeRegularExpressions.TimeOfDayWithDateIndication.IsMatch(value);
                    }

                case ProfinetDataType.TimeOfDayWithoutDateIndication:
                    {
                        return ProfinetDataTypeRegularExpressions.TimeOfDayWithoutDateIndication.IsMatch(value);
                    }

                case ProfinetDataType.TimeDifferenceWithDateIndication:
                    {
                        return ProfinetDataTypeRegularExpressions.TimeDifferenceWithDateIndication.IsMatch(value);
                    }

                case ProfinetDataType.TimeDifferenceWithoutDateIndication:
                    {
                        return ProfinetDataTypeRegularExpressions.TimeDifferenceWithoutDateIndication.IsMatch(value);
                    }

                case ProfinetDataType.NetworkTime:
                    {
                        return ProfinetDataTypeRegularExpressions.NetworkTime.IsMatch(value);
                    }

                case ProfinetDataType.NetworkTimeDifference:
                    {
                        return ProfinetDataTypeRegularExpressions.NetworkTimeDifference.IsMatch(value);
                    }

                case ProfinetDataType.TimeStamp:
                    {
                        return ProfinetDataTypeRegularExpressions.TimeStamp.IsMatch(value);
                    }

                case ProfinetDataType.TimeStampDifference:
                    {
                        return ProfinetDataTypeRegularExpressions.TimeStampDifference.IsMatch(value);
                    }

                case ProfinetDataType.TimeStampDifferenceShort:
                    {
                        return ProfinetDataTypeRegularExpressions.TimeStampDifferenceShort.IsMatch(value);
                    }

                case ProfinetDataType.OctetString:
                    {
                        return ProfinetDataTypeRegularExpressions.OctetString.IsMatch(value);
                    }
                // Reached for every type without a pattern, including numeric types whose value
                // arrived as text, so those values pass here unchecked.
                default:
                    {
                        return true;
                    }
            }
        }

        /// <summary>
        /// A bound of NaN means the type has no limit on that side. Example: a minimum of NaN and a
        /// maximum of 100 accept -5 and reject 150. A value equal to a bound passes because both
        /// comparisons are strict.
        /// </summary>
        private static bool ValidateNumericalValue(double numericalValue, ProfinetDataType profinetType)
        {
            var minValue = profinetType.GetMinValue();
            var maxValue = profinetType.GetMaxValue();

            return !(!double.IsNaN(minValue) && numericalValue < minValue) && !(!double.IsNaN(maxValue) && numericalValue > maxValue);
        }
    }
}
