/*
 * Reads one value of type T from a binary stream. The type code picks the matching BinaryReader
 * call, the result is widened to double, and Convert.ChangeType turns it back into T. A double
 * holds every byte, uint and int exactly, so nothing is lost on the way. Any other T throws before
 * a byte is read.
 */
using System;
using System.IO;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataReader.SgDataReader
{
    public static class BinaryDataReader
    {
        public static T ReadData<T>(BinaryReader binaryReader)
        {
            double value;
            Type type = typeof(T);
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:
                    value = binaryReader.ReadByte();
                    break;
                case TypeCode.UInt32:
                    value = binaryReader.ReadUInt32();
                    break;
                case TypeCode.Int32:
                    value = binaryReader.ReadInt32();
                    break;
                case TypeCode.Double:
                    value = binaryReader.ReadDouble();
                    break;
                default:
                    throw new ParameterValueFailedException($"Type '{type}' not known!");
            }

            return (T)Convert.ChangeType(value, type);
        }
    }
}
