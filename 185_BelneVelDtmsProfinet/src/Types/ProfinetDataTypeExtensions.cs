using System;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
namespace BelneVel.Dtms.Profinet.Types
{
    /// <summary>
    /// Extension methods on ProfinetDataType; nothing is kept between calls, so they can be used in
    /// any order and from any thread.
    /// </summary>
    public static class ProfinetDataTypeExtensions
    {
        /// <summary>
        /// Returns the size in bits that a value of the type takes when no explicit length is
        /// given. Composite types add up their parts: Float32PlusUnsigned8 gives 32 + 8 = 40 and
        /// TimeOfDayWithDateIndication gives 32 + 16 = 48. String-like types have no fixed size and
        /// raise NotSupportedException, while an unlisted value raises InvalidOperationException,
        /// so callers can tell the two cases apart by exception type.
        /// </summary>
        public static int GetDefaultBitLength(this ProfinetDataType value)
        {
            switch (value)
            {
                // BitArea counts as a single byte by default.
                case ProfinetDataType.BitArea:
                    return 8;
                case ProfinetDataType.Bit:
                case ProfinetDataType.Boolean:
                    return 1;
                case ProfinetDataType.OctetString:
                case ProfinetDataType.Integer8:
                case ProfinetDataType.Unsigned8:
                case ProfinetDataType.Unsigned8_S:
                    return 8;
                case ProfinetDataType.Integer16:
                case ProfinetDataType.Unsigned16:
                case ProfinetDataType.Unsigned8PlusUnsigned8:
                case ProfinetDataType.Unsigned16_S:
                case ProfinetDataType.Integer16_S:
                case ProfinetDataType.V2:
                case ProfinetDataType.L2:
                    return 16;
                case ProfinetDataType.T2:
                    return 16;
                case ProfinetDataType.R2:
                    return 16;
                case ProfinetDataType.D2:
                    return 16;
                case ProfinetDataType.T4:
                    return 32;
                case ProfinetDataType.C4:
                    return 32;
                case ProfinetDataType.E2:
                    return 16;
                case ProfinetDataType.Unipolar2_16:
                    return 16;
                case ProfinetDataType.X4:
                    return 32;
                case ProfinetDataType.X2:
                    return 16;
                case ProfinetDataType.N2:
                    return 16;
                case ProfinetDataType.N4:
                    return 32;
                case ProfinetDataType.OctetString2PlusUnsigned8:
                    // Two octets plus one unsigned byte, 16 + 8 = 24 bits; the sum is written out
                    // to show the parts.
                    return 16 + 8;
                case ProfinetDataType.Integer32:
                case ProfinetDataType.Unsigned32:
                case ProfinetDataType.Float32:
                case ProfinetDataType.TimeOfDayWithoutDateIndication:
                case ProfinetDataType.TimeDifferenceWithoutDateIndication:
                case ProfinetDataType.FailsafeMessageTrailer4:
                    return 32;
                case ProfinetDataType.Float32PlusUnsigned8:
                case ProfinetDataType.FailsafeMessageTrailer5:
                    return 32 + 8;
                case ProfinetDataType.TimeOfDayWithDateIndication:
                case ProfinetDataType.TimeDifferenceWithDateIndication:
                    return 32 + 16;
                case ProfinetDataType.Date:
                    // 56 bits is seven whole bytes.
                    return 56;
                case ProfinetDataType.Float64:
                case ProfinetDataType.Integer64:
                case ProfinetDataType.Unsigned64:
                case ProfinetDataType.NetworkTime:
                case ProfinetDataType.NetworkTimeDifference:
                case ProfinetDataType.TimeStampDifferenceShort:
                    return 64;
                case ProfinetDataType.TimeStamp:
                case ProfinetDataType.TimeStampDifference:
                    // 96 bits is twelve whole bytes.
                    return 96;
                case ProfinetDataType.VisibleString:
                case ProfinetDataType.UnicodeString8:
                case ProfinetDataType.STRING_61131:
                case ProfinetDataType.WSTRING_61131:
                case ProfinetDataType.OctetString_S:
                    // These types have no fixed size, so a caller must take their length from
                    // somewhere else; the message carries the enum value's name.
                    throw new NotSupportedException($"The Profinet data type {value} has variable length!");
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Returns the largest value the type can hold, as a double. Plain integer types use the
        /// matching .NET bound, and the scaled and time types use their descriptor. Float types
        /// give positive infinity, so every finite value passes an upper-bound check. V2 and L2
        /// break out of the switch and, like unlisted types, end with NaN; any ordered comparison
        /// with NaN is false, so a range check against it never passes.
        /// </summary>
        public static double GetMaxValue(this ProfinetDataType dataType)
        {
            switch (dataType)
            {
                case ProfinetDataType.Boolean:
                case ProfinetDataType.Bit:
                    return 1;
                case ProfinetDataType.Integer8:
                    // 255 >> 1 is 127, the same bound as sbyte.MaxValue.
                    return byte.MaxValue >> 1;
                case ProfinetDataType.Unsigned8:
                    return byte.MaxValue;
                case ProfinetDataType.Integer16:
                    return short.MaxValue;
                case ProfinetDataType.Unsigned16:
                    return ushort.MaxValue;
                case ProfinetDataType.Integer32:
                    return int.MaxValue;
                case ProfinetDataType.Unsigned32:
                    return uint.MaxValue;
                case ProfinetDataType.Integer64:
                    // long.MaxValue and ulong.MaxValue round to 2^63 and 2^64 when stored in a
                    // double, which has only 53 bits of mantissa.
                    return long.MaxValue;
                case ProfinetDataType.Unsigned64:
                    return ulong.MaxValue;
                case ProfinetDataType.Float32:
                case ProfinetDataType.Float64:
                    return double.PositiveInfinity;
                case ProfinetDataType.T4:
                    // The casts narrow the descriptor's MaxValue to uint or ushort before it
                    // widens to double. The D2 and fixed-point bounds below pass through without a
                    // cast.
                    return (uint)TimeConstants.T4.MaxValue;
                case ProfinetDataType.T2:
                    return (ushort)TimeConstants.T2.MaxValue;
                case ProfinetDataType.R2:
                    return (ushort)TimeConstants.R2.MaxValue;
                case ProfinetDataType.C4:
                    return LinearFixedPoints.C4.MaxValue;
                case ProfinetDataType.E2:
                    return LinearFixedPoints.E2.MaxValue;
                case ProfinetDataType.Unipolar2_16:
                    return LinearFixedPoints.Unipolar216.MaxValue;
                case ProfinetDataType.N2:
                    return NormalizedVariables.N2.MaxValue;
                case ProfinetDataType.N4:
                    return NormalizedVariables.N4.MaxValue;
                case ProfinetDataType.X2:
                    return NormalizedVariables.X2.MaxValue;
                case ProfinetDataType.X4:
                    return NormalizedVariables.X4.MaxValue;
                case ProfinetDataType.V2:
                    break;
                case ProfinetDataType.L2:
                    break;
                case ProfinetDataType.D2:
                    return TimeConstants.D2.MaxValue;
                default:
                    return double.NaN;
            }
            // Reached only by V2 and L2 through their break statements.
            return double.NaN;
        }

        /// <summary>
        /// Mirrors GetMaxValue with lower bounds. Unsigned types give 0, Integer8 gives
        /// sbyte.MinValue (-128) and floats give negative infinity. Scaled and time types read
        /// their descriptor, and V2, L2 and unlisted types give NaN.
        /// </summary>
        public static double GetMinValue(this ProfinetDataType dataType)
        {
            switch (dataType)
            {
                case ProfinetDataType.Boolean:
                case ProfinetDataType.Bit:
                case ProfinetDataType.Unsigned8:
                case ProfinetDataType.Unsigned16:
                case ProfinetDataType.Unsigned32:
                    return 0;
                case ProfinetDataType.Integer8:
                    return sbyte.MinValue;
                case ProfinetDataType.Integer16:
                    return short.MinValue;
                case ProfinetDataType.Integer32:
                    return int.MinValue;
                case ProfinetDataType.Integer64:
                    return long.MinValue;
                case ProfinetDataType.Unsigned64:
                    return 0;
                case ProfinetDataType.Float32:
                case ProfinetDataType.Float64:
                    return double.NegativeInfinity;
                case ProfinetDataType.X2:
                    return NormalizedVariables.X2.MinValue;
                case ProfinetDataType.X4:
                    return NormalizedVariables.X4.MinValue;
                case ProfinetDataType.E2:
                    return LinearFixedPoints.E2.MinValue;
                case ProfinetDataType.C4:
                    return LinearFixedPoints.C4.MinValue;
                case ProfinetDataType.N2:
                    return NormalizedVariables.N2.MinValue;
                case ProfinetDataType.N4:
                    return NormalizedVariables.N4.MinValue;
                case ProfinetDataType.R2:
                    // The same narrowing casts as in GetMaxValue, applied here to the time
                    // constants' lower bounds.
                    return (ushort)TimeConstants.R2.MinValue;
                case ProfinetDataType.T2:
                    return (ushort)TimeConstants.T2.MinValue;
                case ProfinetDataType.D2:
                    return TimeConstants.D2.MinValue;
                case ProfinetDataType.T4:
                    return (uint)TimeConstants.T4.MinValue;
                case ProfinetDataType.Unipolar2_16:
                    return LinearFixedPoints.Unipolar216.MinValue;
                case ProfinetDataType.V2:
                    break;
                case ProfinetDataType.L2:
                    break;
                default:
                    return double.NaN;
            }
            return double.NaN;
        }

        /// <summary>
        /// Decodes a value of the type from data, starting at bit bitPos. Bytes are read least
        /// significant first, each taken at bitPos + 8k through GetByte, so the value need not be
        /// byte-aligned. Example: data {0x34, 0x12}, bitPos 0, Unsigned16 gives 0x34 + (0x12
        /// &lt;&lt; 8) = 0x1234 = 4660. Float, scaled, string and time types are not decoded here
        /// and fall to NaN. Reading past the end of data throws from GetByte.
        /// </summary>
        public static double ToDouble(this ProfinetDataType dataType, byte[] data, int bitPos)
        {
            switch (dataType)
            {
                case ProfinetDataType.Bit:
                case ProfinetDataType.Boolean:
                    // Only the lowest bit of the byte read at bitPos counts, so the result is
                    // exactly the bit at bitPos, 0 or 1.
                    return data.GetByte(bitPos) & 1;
                case ProfinetDataType.Integer16:
                    // The two bytes are summed in int; the cast to short then makes bit 15 the
                    // sign, so bytes {0xFF, 0xFF} give 65535, which becomes -1.
                    return (short)(data.GetByte(bitPos) + (data.GetByte(bitPos + 8) << 8));
                case ProfinetDataType.Integer32:
                    // The sum is computed in int, so a top byte of 0x80 or more shifted left by 24
                    // gives a negative part. Because the four parts cover separate bits, adding
                    // them yields the signed 32-bit value: FF FF FF FF gives 16777215 +
                    // (-16777216) = -1.
                    return data.GetByte(bitPos) + (data.GetByte(bitPos + 8) << 8) + (data.GetByte(bitPos + 16) << 16) +
                           (data.GetByte(bitPos + 24) << 24);
                case ProfinetDataType.Integer64:
                    // The parts are summed as ulong, and the cast to long makes bit 63 the sign.
                    // Results above 2^53 in magnitude lose low bits when returned as double.
                    return (long)(data.GetByte(bitPos) + ((ulong)data.GetByte(bitPos + 8) << 8)
                                 + ((ulong)data.GetByte(bitPos + 16) << 16) + ((ulong)data.GetByte(bitPos + 24) << 24)
                                 + ((ulong)data.GetByte(bitPos + 32) << 32) + ((ulong)data.GetByte(bitPos + 40) << 40)
                                 + ((ulong)data.GetByte(bitPos + 48) << 48) + ((ulong)data.GetByte(bitPos + 56) << 56));
                case ProfinetDataType.Integer8:
                    // The cast to sbyte makes bit 7 the sign: 0xFF gives -1.
                    return (sbyte)data.GetByte(bitPos);
                case ProfinetDataType.Unsigned16:
                    return (ushort)(data.GetByte(bitPos) + (data.GetByte(bitPos + 8) << 8));
                case ProfinetDataType.BitArea:
                case ProfinetDataType.Unsigned32:
                    // Four bytes are read for both types. The int sum can come out negative when
                    // the top byte is 0x80 or more, and the cast to uint restores the unsigned
                    // value: FF FF FF FF gives -1 as an int, which becomes 4294967295.
                    return (uint)(data.GetByte(bitPos) + (data.GetByte(bitPos + 8) << 8) + (data.GetByte(bitPos + 16) << 16) +
                                  (data.GetByte(bitPos + 24) << 24));
                case ProfinetDataType.Unsigned64:
                    // The whole sum stays in ulong, so no sign appears; values above 2^53 lose
                    // precision as double.
                    return data.GetByte(bitPos) + ((ulong)data.GetByte(bitPos + 8) << 8)
                           + ((ulong)data.GetByte(bitPos + 16) << 16) + ((ulong)data.GetByte(bitPos + 24) << 24)
                           + ((ulong)data.GetByte(bitPos + 32) << 32) + ((ulong)data.GetByte(bitPos + 40) << 40)
                           + ((ulong)data.GetByte(bitPos + 48) << 48) + ((ulong)data.GetByte(bitPos + 56) << 56);
                case ProfinetDataType.Unsigned8:
                    return data.GetByte(bitPos);
                default:
                    return double.NaN;
            }
        }

        /// <summary>
        /// Maps the type to the FDT schema's dataType enum. Unsigned8 becomes OCTET_STRING_Data,
        /// while the wider unsigned types and R2, T2 and T4 become BIT_ARRAY_Data. All float,
        /// normalized and fixed-point types become REAL_Data. Types with no counterpart return
        /// dataType.Undefined instead of throwing, so callers must test for it; only values not
        /// listed at all throw.
        /// </summary>
        public static dataType ToFdtDataType(this ProfinetDataType type)
        {
            switch (type)
            {
                case ProfinetDataType.Bit:
                case ProfinetDataType.Boolean:
                    return dataType.BOOLEAN_Data;
                case ProfinetDataType.BitArea:
                    return dataType.BIT_ARRAY_Data;
                case ProfinetDataType.Integer8:
                case ProfinetDataType.Integer16:
                case ProfinetDataType.Integer32:
                case ProfinetDataType.Integer64:
                    return dataType.SIGNED_INTEGER_Data;
                case ProfinetDataType.Unsigned8:
                    return dataType.OCTET_STRING_Data;
                case ProfinetDataType.Unsigned16:
                case ProfinetDataType.Unsigned32:
                case ProfinetDataType.Unsigned64:
                case ProfinetDataType.R2:
                case ProfinetDataType.T2:
                case ProfinetDataType.T4:
                    return dataType.BIT_ARRAY_Data;
                case ProfinetDataType.Float32:
                    return dataType.REAL_Data;
                case ProfinetDataType.Float64:
                case ProfinetDataType.N2:
                case ProfinetDataType.N4:
                case ProfinetDataType.D2:
                case ProfinetDataType.E2:
                case ProfinetDataType.C4:
                case ProfinetDataType.X2:
                case ProfinetDataType.X4:
                case ProfinetDataType.Unipolar2_16:
                    return dataType.REAL_Data;
                case ProfinetDataType.VisibleString:
                    return dataType.String;
                case ProfinetDataType.OctetString:
                    return dataType.STRING_6_1_31_7_6_16_3;
                case ProfinetDataType.Date:
                    return dataType.TIME_VALUE;
                case ProfinetDataType.TimeOfDayWithDateIndication:
                case ProfinetDataType.TimeOfDayWithoutDateIndication:
                    return dataType.DATE_AND_TIME;
                case ProfinetDataType.TimeDifferenceWithDateIndication:
                case ProfinetDataType.TimeDifferenceWithoutDateIndication:
                    return dataType.DATE_AND_TIME_differnce;
                case ProfinetDataType.UnicodeString8:
                case ProfinetDataType.STRING_61131:
                case ProfinetDataType.WSTRING_61131:
                case ProfinetDataType.NetworkTime:
                case ProfinetDataType.NetworkTimeDifference:
                case ProfinetDataType.TimeStamp:
                case ProfinetDataType.TimeStampDifference:
                case ProfinetDataType.TimeStampDifferenceShort:
                case ProfinetDataType.Float32PlusUnsigned8:
                case ProfinetDataType.Unsigned8PlusUnsigned8:
                case ProfinetDataType.OctetString2PlusUnsigned8:
                case ProfinetDataType.Unsigned16_S:
                case ProfinetDataType.Integer16_S:
                case ProfinetDataType.Unsigned8_S:
                case ProfinetDataType.OctetString_S:
                case ProfinetDataType.FailsafeMessageTrailer5:
                case ProfinetDataType.FailsafeMessageTrailer4:
                case ProfinetDataType.V2:
                case ProfinetDataType.L2:
                    // Every type in this group is reported as having no FDT equivalent.
                    return dataType.Undefined;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Returns the .NET type used to hold a value of the type. Scaled and time types take
        /// theirs from the matching descriptor's Type. OctetString is a byte array, and the string,
        /// date, time-stamp, composite, _S, V2 and L2 types are carried as string. Unlisted values
        /// throw ArgumentException.
        /// </summary>
        public static Type ToType(this ProfinetDataType value)
        {
            switch (value)
            {
                case ProfinetDataType.Bit:
                case ProfinetDataType.Boolean:
                    return typeof(bool);
                case ProfinetDataType.Integer8:
                    return typeof(sbyte);
                case ProfinetDataType.Integer16:
                    return typeof(short);
                case ProfinetDataType.Integer32:
                    return typeof(int);
                case ProfinetDataType.Integer64:
                    return typeof(long);
                case ProfinetDataType.Unsigned16:
                    return typeof(ushort);
                case ProfinetDataType.R2:
                    return TimeConstants.R2.Type;
                case ProfinetDataType.T2:
                    return TimeConstants.T2.Type;
                case ProfinetDataType.D2:
                    return TimeConstants.D2.Type;
                case ProfinetDataType.T4:
                    return TimeConstants.T4.Type;
                case ProfinetDataType.C4:
                    return LinearFixedPoints.C4.Type;
                case ProfinetDataType.E2:
                    return LinearFixedPoints.E2.Type;
                case ProfinetDataType.X2:
                    return NormalizedVariables.X2.Type;
                case ProfinetDataType.X4:
                    return NormalizedVariables.X4.Type;
                case ProfinetDataType.Unsigned32:
                    return typeof(uint);
                case ProfinetDataType.Unsigned64:
                    return typeof(ulong);
                case ProfinetDataType.Unsigned8:
                    return typeof(byte);
                case ProfinetDataType.BitArea:
                    return typeof(uint);
                case ProfinetDataType.VisibleString:
                case ProfinetDataType.TimeOfDayWithDateIndication:
                case ProfinetDataType.UnicodeString8:
                case ProfinetDataType.STRING_61131:
                case ProfinetDataType.WSTRING_61131:
                case ProfinetDataType.Date:
                case ProfinetDataType.TimeOfDayWithoutDateIndication:
                case ProfinetDataType.TimeDifferenceWithDateIndication:
                case ProfinetDataType.TimeDifferenceWithoutDateIndication:
                case ProfinetDataType.NetworkTime:
                case ProfinetDataType.NetworkTimeDifference:
                case ProfinetDataType.TimeStamp:
                case ProfinetDataType.TimeStampDifference:
                case ProfinetDataType.TimeStampDifferenceShort:
                case ProfinetDataType.Float32PlusUnsigned8:
                case ProfinetDataType.Unsigned8PlusUnsigned8:
                case ProfinetDataType.OctetString2PlusUnsigned8:
                case ProfinetDataType.Unsigned16_S:
                case ProfinetDataType.Integer16_S:
                case ProfinetDataType.Unsigned8_S:
                case ProfinetDataType.OctetString_S:
                case ProfinetDataType.V2:
                case ProfinetDataType.L2:
                    return typeof(string);
                case ProfinetDataType.OctetString:
                    return typeof(byte[]);
                case ProfinetDataType.Float32:
                    return typeof(float);
                case ProfinetDataType.Unipolar2_16:
                    return LinearFixedPoints.Unipolar216.Type;
                case ProfinetDataType.Float64:
                    return typeof(double);
                case ProfinetDataType.N2:
                    return NormalizedVariables.N2.Type;
                case ProfinetDataType.N4:
                    return NormalizedVariables.N4.Type;
                default:
                    throw new ArgumentException();
            }
        }


        /// <summary>
        /// Extracts a byte from the data in the data type.
        /// </summary>
        /// <param name="data">The raw data.</param>
        /// <param name="bitPos">The bit pos.</param>
        /// <returns></returns>
        static byte GetByte(this byte[] data, int bitPos)
        {
            // For a non-negative bitPos these are bitPos / 8 and bitPos % 8: bitPos 12 gives
            // byteIndex 1, bitOffset 4.
            var byteIndex = bitPos >> 3;
            var bitOffset = bitPos & 7;

            if (bitOffset == 0)
            {
                // On a byte boundary the byte is returned as is. An index past the end of data, or
                // a negative bitPos, raises IndexOutOfRangeException from the array access.
                return data[byteIndex];
            }
            // With no following byte, only the upper 8 - bitOffset bits of the last byte come
            // back, shifted down and padded with zeros above: data {0xAB}, bitPos 4 gives 0x0A.
            if (byteIndex + 1 >= data.Length)
            {
                return (byte)(data[byteIndex] >> bitOffset);
            }
            // The low bits of the result come from the upper bits of this byte, and its high bits
            // from the lower bits of the next byte. The cast drops everything above bit 7.
            // Example: data {0x34, 0x12}, bitPos 4: 0x34 >> 4 = 0x03, 0x12 << 4 = 0x120, OR gives
            // 0x123, and the cast leaves 0x23.
            return
                (byte)
                ((data[byteIndex] >> bitOffset)
                 | (data[byteIndex + 1] << (8 - bitOffset)));
        }
    }
}
