/*
 * Writes typed parameter values into a shared byte buffer and reads them back out. Serialize takes
 * the field width from the reference and copies strings and byte arrays as whole bytes. Every
 * other value becomes BitConverter bytes through a category dispatch, and CopyTo then places those
 * bits most significant bit first. Deserialize reverses that layout: it gathers the field's bits
 * into an Int64, turns them back into bytes and passes them to the matching category decoder or to
 * BitConverter. Both directions share the Masks table, so their bit numbering must stay in step.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using BelneVel.Dtms.Common.UserInterface;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.Types;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Infrastructure
{
  internal class ProfinetParameterSerializer : IProfinetParameterSerializer
  {
        /// <summary>
        /// Masks[k] selects bit k counted from the most significant end of a byte, so Masks[0] is
        /// 0x80 and Masks[7] is 0x01. CopyTo and Deserialize index it with a bit position modulo 8.
        /// </summary>
        private static readonly byte[] Masks = { 0x80, 0x40, 0x20, 0x10, 0x08, 0x04, 0x02, 0x01 };

    /// <summary>
    /// Only the bytes or bits that the reference describes are overwritten, and the rest of target
    /// is kept. Indexing past the end of target throws IndexOutOfRangeException, so the caller
    /// sizes the buffer.
    /// </summary>
    public void Serialize(Byte[] target, Object value, IRef reference)
    {
      if (value == null)
          throw new ArgumentNullException("value");

      if (reference == null)
          throw new ArgumentNullException("reference");

      var enumerationValue =
        value as EnumerationValue;

      // An enumeration entry is written as its Content, so the branches below see the underlying
      // value rather than the wrapper.
      if (enumerationValue != null)
          value = enumerationValue.Content;

      var bitLength =
          reference.BitLength;

      // In some cases this propterty is not set. Then we have to calculate these from byte length.
      if (bitLength == 0)
      {
          bitLength =
              reference.Length << 3; // * 8
      }


      if (value is String)
      {
        // A 64-bit string field gives 8 bytes, so "AB" is padded with six spaces. PadRight does
        // not shorten a longer string, so only its first 8 characters are copied. ASCIIEncoding
        // turns characters outside ASCII into '?'.
        var expectedLength =
          bitLength >> 3; // /8

        var stringValue = (String)value;

        stringValue = stringValue.PadRight(expectedLength);

        var stringData =
          new ASCIIEncoding().GetBytes(stringValue);

        // Copy's to target.
        for (Int32 i = 0; i < expectedLength; i++)
        {
          target[reference.ByteOffset + i] = stringData[i];
        }

        return;
      }

      // The array's own length is used here and bitLength is not consulted.
      if (value.GetType() == typeof(Byte[]))
      {
        var valueAsByteArray = (Byte[])value;
        var count = valueAsByteArray.Length;
        for (int i = 0; i < count; i++)
        {
          Byte b = valueAsByteArray[i];
          target[reference.ByteOffset + i] = b;
        }

        return;
      }

      // This is reached only when both BitLength and Length are zero; the data type then supplies
      // the width.
      if (bitLength == 0)
        bitLength =
          reference.DataType.GetDefaultBitLength();

      var data =
        GetSerializedValueData(
          value,
          reference.DataType,
          bitLength);

      CopyTo(target, reference, data, bitLength);
    }


    /// <summary>
    /// Writes the low bitLength bits of data so that the value ends at the field's last byte,
    /// big-endian and most significant bit first. BitOffset counts up from the lowest bit of that
    /// byte. data must hold at least bitLength bits, otherwise BitArray.Get throws.
    /// </summary>
    public void CopyTo(Byte[] target, IRef reference, Byte[] data, Int32 bitLength)
    {
      // Copy bytes to bit array.
      BitArray dataAsBitArray = new BitArray(data);

      // The field is rounded up to whole bytes, so 12 bits give a 16-bit package.
      int packageLength = GetNumberBytes(bitLength) * 8;

      // The bit index where the parameter value should be copied into target.
      var index =
          reference.ByteOffset * 8 + Math.Max(8 - packageLength - reference.BitOffset, 0) + packageLength - reference.BitOffset - 1;


      // index is the target bit for the value's least significant bit. For ByteOffset 2, BitOffset
      // 3 and bitLength 1, index is 16+0+8-3-1 = 20, and Masks[4] = 0x08 sets bit 3 of target[2].
      // For ByteOffset 4, BitOffset 0 and bitLength 16, index starts at 47 (the low bit of
      // target[5]) and walks down to 32 (the top bit of target[4]). The Math.Max term is 0
      // whenever bitLength is at least 1.
      for (Int32 i = 0; i < bitLength; i++)
      {
        var pipoMaske =
          Masks[index & 7];

        var arrayIndx =
          index >> 3; // /8

        // BitArray numbers bits from the lowest bit of data[0] upward, so i walks the value from
        // its low end while index moves toward the front of target. Each bit is set or cleared
        // explicitly, so bits of a shared byte outside the field stay untouched.
        if (dataAsBitArray.Get(i))
          target[arrayIndx] |= pipoMaske;
        else
          target[arrayIndx] &= (Byte)~pipoMaske;

        index--;
      }
    }


      /// <summary>
      /// Reads a field laid out the way CopyTo writes it. bitOffset is an absolute bit position
      /// whose low three bits count from the least significant end of a byte.
      /// </summary>
      public Object Deserialize(Byte[] value, ProfinetDataType profinetType, Type type, Int32 bitOffset, Int32 bitLength)
      {
          // The next step turns bitOffset into the position of the field's most significant bit,
          // counted from the top of the byte. Offset 19 with length 1 gives 16 + ((8-1-3)&7) = 20,
          // the bit CopyTo wrote for ByteOffset 2 and BitOffset 3. Offset 32 with length 16 gives
          // 32 + (-40 & 7) = 32, the top bit of byte 4.
          Int64 tempValue = 0;

          // Determine right byte offset.
          bitOffset = (bitOffset & (~7)) + Math.Max((8 - bitLength - bitOffset) & 7, 0);

          // Check for special types.
          if (type == typeof(string))
          {
              // Strings and byte arrays are read as whole bytes starting at the byte holding
              // bitOffset; a bit length that is not a multiple of 8 loses its remainder.
              int byteOffset = bitOffset >> 3;  // / 8;
              int lenInByte = bitLength >> 3; // / 8;

              byte[] stringData = new byte[lenInByte];

              for (int i = 0; i < lenInByte; i++)
              {
                  stringData[i] = value[byteOffset + i];
              }

              // TrimEnd strips the space padding that Serialize adds, along with any trailing
              // whitespace that was part of the stored text.
              return new ASCIIEncoding().GetString(stringData).TrimEnd();
          }

          if (type == typeof(byte[]))
          {
              int byteOffset = bitOffset >> 3; // / 8;
              int lenInByte = bitLength >> 3; // / 8;

              byte[] byteValue = new byte[lenInByte];

              for (int i = 0; i < lenInByte; i++)
              {
                  byteValue[i] = value[byteOffset + i];
              }

              return byteValue;
          }

          // Convert bit array to long
          for (Int32 i = 0; i < bitLength; i++)
          {
              // Bits arrive most significant first, so tempValue ends up holding the field's bits
              // in its low bitLength positions, without sign extension. A 16-bit -1 becomes
              // 0xFFFF, and ToInt16 on the low two bytes reads -1 again.
              tempValue <<= 1;

              if ((value[bitOffset >> 3] & (Masks[bitOffset & 7])) != 0) // / 8 = 3 % 8 = 7 
                  tempValue |= 1;

              bitOffset++;
          }

          // BitConverter uses machine byte order; on a little-endian machine temp[0] is the low
          // byte, which the narrow readers below expect at offset 0.
          Byte[] temp =
            BitConverter.GetBytes(tempValue);

          // The category order matches GetSerializedValueData, except that Boolean is chosen here
          // by CLR type in the standard branch.
          if (profinetType.IsLinearFixedPointType())
              return GetDeserializedLinearFixedPoint(temp, profinetType);

          if (profinetType.IsNormalizedVariable())
              return GetDeserializedNormalizedVariable(temp, profinetType);

          if (profinetType.IsTimeConstantType())
              return GetDeserializedTimeConstant(temp, profinetType);

          if (profinetType == ProfinetDataType.BitArea)
              return GetDeserializedVariableLengthEncodedNumber(temp);

          return GetDeserializedStandardNumericTypes(type, temp);
      }

      /// <summary>
      /// Reads the low four bytes as UInt32, the inverse of
      /// GetSerializedVariableLengthEncodedNumber.
      /// </summary>
      private static Object GetDeserializedVariableLengthEncodedNumber(Byte[] stream)
      {
          return BitConverter.ToUInt32(stream, 0);
      }

      /// <summary>
      /// Each reader starts at temp[0]. For sbyte and byte, a 2-byte char is read and its low byte
      /// kept, so in an unchecked context a field 0xFF gives char 255 and then (sbyte)-1. Bool is
      /// true for any nonzero low byte. Any other type throws ArgumentException carrying the type
      /// name.
      /// </summary>
      private static Object GetDeserializedStandardNumericTypes(Type type, Byte[] temp)
      {
          if (type == typeof(sbyte))
              return (sbyte)BitConverter.ToChar(temp, 0);

          if (type == typeof(byte))
              return (byte)BitConverter.ToChar(temp, 0);

          if (type == typeof(bool))
              return BitConverter.ToBoolean(temp, 0);

          if (type == typeof(char))
              return BitConverter.ToChar(temp, 0);

          if (type == typeof(float))
              return BitConverter.ToSingle(temp, 0);

          if (type == typeof(double))
              return BitConverter.ToDouble(temp, 0);

          if (type == typeof(short))
              return BitConverter.ToInt16(temp, 0);

          if (type == typeof(int))
              return BitConverter.ToInt32(temp, 0);

          if (type == typeof(long))
              return BitConverter.ToInt64(temp, 0);

          if (type == typeof(ushort))
              return BitConverter.ToUInt16(temp, 0);

          if (type == typeof(uint))
              return BitConverter.ToUInt32(temp, 0);

          if (type == typeof(ulong))
              return BitConverter.ToUInt64(temp, 0);

          throw new System.ArgumentException("\"" + type + "\"");
      }

      /// <summary>
      /// The double passes through the explicit conversion to the fixed-point type, which then
      /// produces the bytes. A data type outside the three cases returns null.
      /// </summary>
      private static Byte[] GetSerializedLinearFixedPoint(Double value, ProfinetDataType dataType)
      {
          Byte[] data = null;

          switch (dataType)
          {
              case ProfinetDataType.E2:
                  data = Types.LinearFixedPoints.E2.Serialize((Types.LinearFixedPoints.E2)value);
                  break;
              case ProfinetDataType.C4:
                  data = Types.LinearFixedPoints.C4.Serialize((Types.LinearFixedPoints.C4)value);
                  break;
              case ProfinetDataType.Unipolar2_16:
                  data = Types.LinearFixedPoints.Unipolar216.Serialize((Types.LinearFixedPoints.Unipolar216)value);
                  break;
          }

          return data;
      }

      /// <summary>
      /// Mirrors GetSerializedLinearFixedPoint; any other data type throws
      /// InvalidOperationException.
      /// </summary>
      private static Double GetDeserializedLinearFixedPoint(Byte[] stream, ProfinetDataType profinetType)
      {
          switch (profinetType)
          {
              case ProfinetDataType.E2:
                  return (Double)Types.LinearFixedPoints.E2.Deserialize(stream);
              case ProfinetDataType.C4:
                  return (Double)Types.LinearFixedPoints.C4.Deserialize(stream);
              case ProfinetDataType.Unipolar2_16:
                  return (Double)Types.LinearFixedPoints.Unipolar216.Deserialize(stream);
              default:
                  throw new InvalidOperationException("profinetType");
          }
      }

      /// <summary>
      /// Same pattern as the linear fixed-point case; types other than X2, X4, N2 and N4 return
      /// null.
      /// </summary>
      private static Byte[] GetSerializedNormalizedVariable(Double value, ProfinetDataType dataType)
      {
          Byte[] data = null;

          switch (dataType)
          {
              case ProfinetDataType.X2:
                  data = Types.NormalizedVariables.X2.Serialize((Types.NormalizedVariables.X2)value);
                  break;
              case ProfinetDataType.X4:
                  data = Types.NormalizedVariables.X4.Serialize((Types.NormalizedVariables.X4)value);
                  break;
              case ProfinetDataType.N2:
                  data = Types.NormalizedVariables.N2.Serialize((Types.NormalizedVariables.N2)value);
                  break;
              case ProfinetDataType.N4:
                  data = Types.NormalizedVariables.N4.Serialize((Types.NormalizedVariables.N4)value);
                  break;
          }
          return data;
      }

      private static Double GetDeserializedNormalizedVariable(Byte[] stream, ProfinetDataType profinetType)
      {
          switch (profinetType)
          {
              case ProfinetDataType.X2:
                  return (Double)Types.NormalizedVariables.X2.Deserialize(stream);
              case ProfinetDataType.X4:
                  return (Double)Types.NormalizedVariables.X4.Deserialize(stream);
              case ProfinetDataType.N2:
                  return (Double)Types.NormalizedVariables.N2.Deserialize(stream);
              case ProfinetDataType.N4:
                  return (Double)Types.NormalizedVariables.N4.Deserialize(stream);
              default:
                  throw new InvalidOperationException("profinetType");
          }
      }

      /// <summary>
      /// value must be boxed as exactly the type its case unboxes: Double for D2, UInt16 for T2 and
      /// R2, UInt32 for T4. Any other boxed type throws InvalidCastException.
      /// GetDeserializedTimeConstant returns these same types, so a value that was read can be
      /// written back.
      /// </summary>
      private static Byte[] GetSerializedTimeConstant(Object value, ProfinetDataType dataType)
      {
          Byte[] data = null;

          switch (dataType)
          {
              case ProfinetDataType.D2:
                  data = Types.TimeConstants.D2.Serialize((Types.TimeConstants.D2)(Double)value);
                  break;
              case ProfinetDataType.T2:
                  data = Types.TimeConstants.T2.Serialize((Types.TimeConstants.T2)(UInt16)value);
                  break;
              case ProfinetDataType.T4:
                  data = Types.TimeConstants.T4.Serialize((Types.TimeConstants.T4)(UInt32)value);
                  break;
              case ProfinetDataType.R2:
                  data = Types.TimeConstants.R2.Serialize((Types.TimeConstants.R2)(UInt16)value);
                  break;
          }

          return data;
      }

      private static Object GetDeserializedTimeConstant(Byte[] stream, ProfinetDataType profinetType)
      {
          switch (profinetType)
          {
              case ProfinetDataType.D2:
                  return (Double)Types.TimeConstants.D2.Deserialize(stream);
              case ProfinetDataType.T2:
                  return (UInt16)Types.TimeConstants.T2.Deserialize(stream);
              case ProfinetDataType.T4:
                  return (UInt32)Types.TimeConstants.T4.Deserialize(stream);
              case ProfinetDataType.R2:
                  return (UInt16)Types.TimeConstants.R2.Deserialize(stream);
              default:
                  throw new InvalidOperationException("profinetType");
          }
      }


      /// <summary>
      /// Boolean is tested first, so a bool is written in its one-byte BitConverter form whatever
      /// dataType says; true gives 0x01, and a 1-bit field takes its lowest bit. The linear
      /// fixed-point and normalized branches unbox value as Double.
      /// </summary>
      private static Byte[] GetSerializedValueData(Object value, ProfinetDataType dataType, Int32 bitLength)
      {
          Byte[] data;

          if (value is Boolean)
              data =
                  BitConverter.GetBytes((Boolean)value);
          else if (dataType.IsTimeConstantType())
              data = GetSerializedTimeConstant(value, dataType);
          else if (dataType.IsLinearFixedPointType())
              data = GetSerializedLinearFixedPoint((Double)value, dataType);
          else if (dataType.IsNormalizedVariable())
              data = GetSerializedNormalizedVariable((Double)value, dataType);
          else if (dataType == ProfinetDataType.BitArea)
              data = GetSerializedVariableLengthEncodedNumber(value, bitLength);
          else
              data = GetSerializedStandardNumericTypes(value);
          return data;
      }

      /// <summary>
      /// Rounds up to whole bytes: 12 bits give 1 + 1 = 2 bytes, and 16 bits give 2.
      /// </summary>
      private static Int32 GetNumberBytes(Int32 bitLength)
      {
          var count =
              bitLength / 8;

          if (bitLength % 8 != 0)
              count++;
          return count;
      }

      /// <summary>
      /// Convert.ToUInt32 throws OverflowException for negative values or values above
      /// UInt32.MaxValue. On a little-endian machine, Take keeps the low-order bytes, so bitLength
      /// 12 keeps 2 bytes. Take never yields more than the four bytes available.
      /// </summary>
      private static Byte[] GetSerializedVariableLengthEncodedNumber(Object value, Int32 bitLength)
      {
          var count =
              GetNumberBytes(bitLength);

          var allBytes =
              BitConverter.GetBytes(
                  Convert.ToUInt32(value));

          // Only take the requested bytes.
          return
              allBytes
                  .Take(count)
                  .ToArray();
      }

      /// <summary>
      /// The TypeCode of the boxed value chooses the BitConverter overload, so the value's CLR type
      /// fixes how many bytes CopyTo can draw from. Boolean never arrives here because
      /// GetSerializedValueData handles it first, and types such as Decimal throw
      /// TypeAccessException.
      /// </summary>
      private static Byte[] GetSerializedStandardNumericTypes(Object value)
      {
          Byte[] data;
          switch (Type.GetTypeCode(value.GetType()))
          {
              case TypeCode.SByte:
                  // SByte keeps its two's complement bits in the low byte of a 2-byte char.
                  data = BitConverter.GetBytes((char)unchecked((byte)(sbyte)value));
                  break;
              case TypeCode.Byte:
                  // Byte and SByte are widened to a 2-byte char.
                  data = BitConverter.GetBytes((char)Convert.ChangeType(value, typeof(Char)));
                  break;
              case TypeCode.Char:
                  data = BitConverter.GetBytes((char)value);
                  break;
              case TypeCode.Single:
                  data = BitConverter.GetBytes((float)value);
                  break;
              case TypeCode.Double:
                  data = BitConverter.GetBytes((double)value);
                  break;
              case TypeCode.Int16:
                  data = BitConverter.GetBytes((short)value);
                  break;
              case TypeCode.Int32:
                  data = BitConverter.GetBytes((int)value);
                  break;
              case TypeCode.Int64:
                  data = BitConverter.GetBytes((long)value);
                  break;
              case TypeCode.UInt16:
                  data = BitConverter.GetBytes((ushort)value);
                  break;
              case TypeCode.UInt32:
                  data = BitConverter.GetBytes((uint)value);
                  break;
              case TypeCode.UInt64:
                  data = BitConverter.GetBytes((ulong)value);
                  break;
              default:
                  throw new TypeAccessException();
          }

          return data;
      }

  }
}
