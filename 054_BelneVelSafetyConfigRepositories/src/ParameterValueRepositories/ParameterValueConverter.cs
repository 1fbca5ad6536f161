using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using System;
using System.Linq;
using System.ComponentModel;


namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories
{
    /// <summary>
    /// Converts parameter values between strings, typed values and raw little-endian byte buffers
    /// as produced by BitConverter on this platform.
    /// </summary>
    static public class ParameterValueConverter
    {
        /// <summary>
        /// Convert a value of a parameter from (unicode) string to given data type.
        /// </summary>
        /// <param name="stringValue">The string value to be converted.</param>
        /// <param name="dataType">The target data type for conversion.</param>
        /// <returns>The converted value with data type "dataType".</returns>
        public static IConvertible ConvertValue(string stringValue, Type dataType)
        {
            // Booleans are special-cased because Convert.ChangeType would accept "True"/"False"
            // but reject the "0"/"1" form used here.
            if (dataType == typeof(Boolean))
            {
                return ConvertToBool(stringValue);
            }

            return (IConvertible)Convert.ChangeType(stringValue, dataType);
        }
        /// <summary>
        /// Convert a value of a parameter from string to boolean.
        /// </summary>
        /// <param name="value">The string value to be converted.</param>
        /// <returns>The converted boolean value.</returns>
        /// <exception cref="ArgumentException">Throws if string value can not be converted.</exception>
        public static IConvertible ConvertToBool(string value)
        {
            bool boolValue;

            // Only the exact strings "0" and "1" are accepted; a null value throws
            // NullReferenceException rather than ArgumentException.
            if (value.Equals("0"))
            {
                boolValue = false;
            }
            else if (value.Equals("1"))
            {
                boolValue = true;
            }
            else
            {
                throw new ArgumentException("invalid boolean value");
            }

            return (IConvertible)Convert.ChangeType(boolValue, typeof(Boolean));
        }
    
        /// <summary>
        /// Convert a value of a parameter from string to byte.
        /// </summary>
        /// <param name="value">The string value to be converted.</param>
        /// <returns>The converted byte value.</returns>
        public static IConvertible ConvertToByte(string value)
        {
            return (IConvertible)Convert.ChangeType(value, typeof(byte));

        }

        /// <summary>
        /// Get raw data buffer for a given value including all parsings.
        /// </summary>
        /// <param name="parameterInfo">The parameter info containing e.g. the I/O offset and size of the underlying bit vector.</param>
        /// <param name="value">The parameter value to be parsed into a bit vector containing the correct data type (e.g. bool or byte array).</param>
        /// <returns>The Bit vector with correct data type (e.g. bool or byte array) ready to transfer to I/O driver via 'WriteData'.</returns>
        /// <exception cref="ArgumentNullException">Throws when no value for "parameterInfo" or "value" is given.</exception>
        /// <exception cref="NotSupportedException">Throws if value conversion for given data type is not supported.</exception>
        public static byte[] CreateBufferFromValue(IParameterInfo parameterInfo, IConvertible value)
        {
            if (parameterInfo == null)
            {
                throw new ArgumentNullException("parameterInfo");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // The preallocated buffer is only kept for byte; the other branches replace it with
            // BitConverter's own array, whose length is fixed by the type, not by ByteLength.
            byte[] buffer = new byte[parameterInfo.ByteLength];
            Type dataType = parameterInfo.DataType;
            // Strings are rejected up front so that callers convert them with ConvertValue first
            // instead of relying on ChangeType parsing here.
            if (value.GetTypeCode() == System.TypeCode.String)
            {
                throw new NotSupportedException("Using of typ 'string' for 'value' is not supported!");
            }
            if (dataType == typeof(bool))
            {
                buffer = BitConverter.GetBytes((bool)Convert.ChangeType(value, typeof(bool)));
            }
            else if (dataType == typeof(double))
            {
                buffer = BitConverter.GetBytes((double)Convert.ChangeType(value, typeof(double)));
            }
            else if (dataType == typeof(int))
            {
                buffer = BitConverter.GetBytes((int)Convert.ChangeType(value, typeof(int)));
            }
            else if (dataType == typeof(uint))
            {
                buffer = BitConverter.GetBytes((uint)Convert.ChangeType(value, typeof(uint)));
            }
            else if (dataType == typeof(byte))
            {
                byte t = (byte)Convert.ChangeType(value, typeof(byte));
                // Only the low byte of the short is kept, e.g. 200 gives buffer[0] = 0xC8; the
                // rest of a longer ByteLength stays zero.
                buffer[0] = BitConverter.GetBytes(t)[0];
            }
            else
            {
                throw new NotSupportedException(string.Format("Conversion of type {0} to {1} is not supported by {2}", dataType, buffer.GetType(), typeof(ParameterValueConverter)));
            }
            return buffer;
        }

        /// <summary>
        /// Parse the raw buffer data for a specific parameter to the correctly typed value.
        /// </summary>
        /// <param name="parameterInfo">The parameter info containing e.g. the I/O offset and size of the underlying bit vector.</param>
        /// <param name="buffer">The Bit vector containing the whole bit mask of all parameters for "parameterInfo"'s device id.</param>
        /// <param name="parameterStartOffset">The parameter data start position in bytes, which was read from the safety configuration ROM file, in order to calculate the right offset.</param>
        /// <returns>The read out value of one parameter casted to the correct data type.</returns>
        /// <exception cref="ArgumentNullException">Throws when no value for "parameterInfo" or "buffer" is given.</exception>
        /// <exception cref="NotSupportedException">Throws if used data type is not supported.</exception>
        public static IConvertible CreateValueFromBuffer(IParameterInfo parameterInfo, byte[] buffer, int parameterStartOffset)
        {
            if (parameterInfo == null)
            {
                throw new ArgumentNullException("parameterInfo");
            }
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            // parameterInfo.ByteOffset is an offset after the parameter header. So to find out where exactly correct data to a parameter is we need to add the given parameter offset.
            byte[] data = new byte[parameterInfo.ByteLength];

            // Reads ByteLength bytes starting at ByteOffset + parameterStartOffset, e.g. offset 4
            // and start 44 read from index 48; an out-of-range offset throws
            // IndexOutOfRangeException.
            for (int i = 0; i < (int)parameterInfo.ByteLength; ++i)
            {
                data[i] = buffer[parameterInfo.ByteOffset + parameterStartOffset + i];
            }

            IConvertible retValue;
            Type dataType = parameterInfo.DataType;
            if (dataType == typeof(bool))
            {
                // BitConverter needs enough bytes for the type, e.g. 8 for double, so ByteLength
                // must cover the type size or it throws.
                retValue = BitConverter.ToBoolean(data, 0);
            }
            else if (dataType == typeof(double))
            {
                retValue = BitConverter.ToDouble(data, 0);
            }
            else if (dataType == typeof(int))
            {
                retValue = BitConverter.ToInt32(data, 0);
            }
            else if (dataType == typeof(uint))
            {
                retValue = BitConverter.ToUInt32(data, 0);
            }
            else if (dataType == typeof(byte))
            {
                retValue = data[0];
            }
            else
            {
                throw new NotSupportedException(string.Format("Conversion of {0} to {1} is not supported by {2}", buffer.GetType(), dataType, typeof(ParameterValueConverter)));
            }
            return retValue;
        }

        /// <summary>
        /// Uses the type's TypeDescriptor converter, so accepted formats follow that converter
        /// rather than the "0"/"1" rule of ConvertToBool.
        /// </summary>
        public static IConvertible ConvertFromString(string toString, Type getType)
        {
            return (IConvertible)TypeDescriptor.GetConverter(getType).ConvertFromString(toString);
        }

    }
}
