using System;
using System.ComponentModel;
using System.Globalization;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.Base.HelperClasses
{
    /// <summary>
    /// Converts DTM variable values to and from the FDT variant of the parameter document.
    /// Numbers are written as number data, times as time data, byte arrays as binary data and
    /// everything else (strings, enums, IP addresses ...) as invariant text.
    /// </summary>
    internal static class ParameterDocumentExtensions
    {
        internal static Variant GetValueForParameterDocument(this object value)
        {
            switch (value)
            {
                case null:
                    return new Variant { dataType = dataType.Unknown };
                case bool b:
                    // As text "True"/"False": the partial project handler reads and writes flags such as UseDeviceStack so.
                    return new Variant { dataType = dataType.ascii, StringData = new StringData { @string = b.ToString() } };
                case byte[] bytes:
                    return new Variant { dataType = dataType.binary, BinaryVariable = new BinaryVariable { binData = bytes } };
                case DateTime time:
                    return new Variant { dataType = dataType.dateAndTime, TimeData = new TimeData { time = time } };
                case Enum _:
                    break;
                case sbyte _: case short _: case int _: case long _:
                    return new Variant { dataType = dataType.int_1, NumberData = new NumberData { number = Convert.ToDecimal(value, CultureInfo.InvariantCulture) } };
                case byte _: case ushort _: case uint _: case ulong _:
                    return new Variant { dataType = dataType.unsigned, NumberData = new NumberData { number = Convert.ToDecimal(value, CultureInfo.InvariantCulture) } };
                case float f when !float.IsNaN(f) && !float.IsInfinity(f):
                    return new Variant { dataType = dataType.float_1, NumberData = new NumberData { number = (decimal)f } };
                case double d when !double.IsNaN(d) && Math.Abs(d) < (double)decimal.MaxValue:
                    return new Variant { dataType = dataType.double_1, NumberData = new NumberData { number = (decimal)d } };
                case decimal m:
                    return new Variant { dataType = dataType.double_1, NumberData = new NumberData { number = m } };
            }
            var text = value as string ?? TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
            return new Variant { dataType = dataType.ascii, StringData = new StringData { @string = text } };
        }

        internal static object GetValueFromParameterDocument(this Type type, Variant value)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value.dataType == dataType.Unknown)
                return type.IsValueType && target == type ? Activator.CreateInstance(type) : null;
            if (value.NumberData != null)
            {
                if (target == typeof(bool))
                    return value.NumberData.number != 0;
                return target.IsEnum
                    ? Enum.ToObject(target, Convert.ChangeType(value.NumberData.number, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture))
                    : Convert.ChangeType(value.NumberData.number, target, CultureInfo.InvariantCulture);
            }
            if (value.TimeData != null)
                return value.TimeData.time;
            if (value.BinaryVariable != null)
                return value.BinaryVariable.binData;
            var text = value.StringData?.@string;
            if (target == typeof(string) || text == null)
                return text;
            // Types without a text converter (IPAddress) are read back with their Parse method,
            // the inverse of the ToString the writing side falls back to.
            TypeConverter converter = TypeDescriptor.GetConverter(target);
            var parse = converter.CanConvertFrom(typeof(string)) ? null : target.GetMethod("Parse", new[] { typeof(string) });
            return parse != null ? parse.Invoke(null, new object[] { text }) : converter.ConvertFromInvariantString(text);
        }
    }
}
