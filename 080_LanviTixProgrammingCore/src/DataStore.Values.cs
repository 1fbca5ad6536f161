using System;
using System.Globalization;
using Google.Protobuf;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    public sealed partial class DataStore
    {
        /// <summary>
        /// The stored form of a value, the counterpart of GetValueInternal: whole numbers (and enums)
        /// as int, floating numbers as double, bool, string, bytes, a nested store, a type as its
        /// assembly-qualified name and a vector as "x;y;z;w" (invariant culture). Null and other types
        /// give null, which SetValue refuses.
        /// </summary>
        private static DataStoreValue CreateDataStoreValue<T>(T value)
        {
            switch ((object)value)
            {
                case null:
                    return null;
                case bool boolValue:
                    return new DataStoreValue { BoolValue = boolValue };
                case int _:
                case long _:
                case short _:
                case byte _:
                case uint _:
                case ushort _:
                case sbyte _:
                case Enum _:
                    return new DataStoreValue { IntValue = Convert.ToInt64(value, CultureInfo.InvariantCulture) };
                case double _:
                case float _:
                case decimal _:
                    return new DataStoreValue { DoubleValue = Convert.ToDouble(value, CultureInfo.InvariantCulture) };
                case string stringValue:
                    return new DataStoreValue { StringValue = stringValue };
                case byte[] bytes:
                    return new DataStoreValue { BytesValue = ByteString.CopyFrom(bytes) };
                case DataStore store:
                    return new DataStoreValue { StoreValue = store };
                case Type type:
                    return new DataStoreValue { StringValue = type.AssemblyQualifiedName };
                case Vector3 vector:
                    return new DataStoreValue
                    {
                        StringValue = string.Join(";",
                            vector.X.ToString(CultureInfo.InvariantCulture),
                            vector.Y.ToString(CultureInfo.InvariantCulture),
                            vector.Z.ToString(CultureInfo.InvariantCulture),
                            vector.W.ToString(CultureInfo.InvariantCulture))
                    };
                default:
                    return null;
            }
        }
    }
}
