using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using TelveVo.Create3D;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using LanviTix.ProgrammingCore.Transformation;

namespace LanviTix.ProgrammingCore
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed partial class DataStore : IStatementDataStore, IMessage<DataStore>, IMessage, IEquatable<DataStore>, IDeepCloneable<DataStore>, IBufferMessage
    {
        /// <summary>
        /// Check if the dictionary hold an entry with the given key
        /// </summary>
        public bool Contains(string name)
        {
            return Values.ContainsKey(name);
        }

        /// <summary>
        /// Check if the dictionary hold an entry of the given type with the given key
        /// </summary>
        public bool Contains<T>(string name)
        {
            if (!Values.TryGetValue(name, out var value))
            {
                return false;
            }

            return typeof(T) == GetValueType(value);
        }

        /// <summary>
        /// Get all the items which are currently in the store.
        /// </summary>
        public IEnumerable<string> GetNames()
        {
            return Values.Keys;
        }

        /// <summary>
        /// Get all the items which are currently in the store and match the given filter.
        /// </summary>
        public IEnumerable<string> GetNames(Predicate<DataStoreValue> filter)
        {
            foreach (var kvp in Values)
            {
                if (filter(kvp.Value))
                {
                    yield return kvp.Key;
                }
            }
        }

        /// <summary>
        /// Gets the value of the given type. Will throw an exception it the value was not found.
        /// </summary>
        public T GetValue<T>(string name)
        {
            return GetValue<T>(name, () => { throw new ArgumentException($"A property with name '{name}' could not be found.", nameof(name)); });
        }

        /// <summary>
        /// Gets the value for a given type object. Will return the default value if the value was not found.
        /// </summary>
        public object GetValue(string name, Type type, Func<object> defaultValue)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            if (Values.TryGetValue(name, out DataStoreValue value) == false)
            {
                return defaultValue();
            }
            return GetValueInternal(value, type);
        }

        /// <summary>
        /// Gets the value for a given type object. Will throw an exception if the value was not found.
        /// </summary>
        public object GetValue(string name, Type type)
        {
            return GetValue(name, type, () => { throw new ArgumentException($"A property with name '{name}' could not be found.", nameof(name)); });
        }

        /// <summary>
        /// Attempt to get the given value (of type T) from the store.
        /// Will return the default value if the value was not found.
        /// </summary>
        public T GetValue<T>(string name, Func<T> defaultValue)
        {
            return GetValue(name, GetValueInternal<T>, defaultValue);
        }

        /// <summary>
        /// Attempt to get the given value from the store, using the given converter.
        /// Will return the default value if the value was not found.
        /// </summary>
        public T GetValue<T>(string name, Func<DataStoreValue, T> valueConverter, Func<T> defaultValue)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            if (valueConverter == null)
                throw new ArgumentNullException(nameof(valueConverter));
            if (defaultValue == null)
                throw new ArgumentNullException(nameof(defaultValue));

            if (Values.TryGetValue(name, out DataStoreValue value))
            {
                return valueConverter(value);
            }
            return defaultValue();
        }

        /// <summary>
        /// Gets the value of the given type. Will throw an exception it the value was not found.
        /// </summary>
        public IEnumerable<T> GetValues<T>(string name)
        {
            return GetValues<T>(name, () => { throw new ArgumentException($"A list value with name '{name}' could not be found.", nameof(name)); });
        }

        /// <summary>
        /// Gets the values of the given type. Will return the default values if no list value was found.
        /// </summary>
        public IEnumerable<T> GetValues<T>(string name, Func<IEnumerable<T>> defaultValues)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            if (Values.TryGetValue(name, out DataStoreValue value))
            {
                if (value.ValueCase == DataStoreValue.ValueOneofCase.ListValue)
                {
                    return GetValuesInternal(value.ListValue.Values, GetValueInternal<T>);

                    IEnumerable<T> GetValuesInternal(IEnumerable<DataStoreValue> values, Func<DataStoreValue, T> converter)
                    {
                        foreach (var item in values)
                        {
                            yield return converter(item);
                        }
                    }
                }
            }

            return defaultValues();
        }

        /// <summary>
        /// Stores a value (of given type) in the data store.
        /// </summary>
        public void SetValue<T>(string name, T value)
        {
            SetValue(name, value, CreateDataStoreValue);
        }

        /// <summary>
        /// Stores a value (of given type) in the data store.
        /// </summary>
        public void SetValue<T>(string name, T value, Func<T, DataStoreValue> valueConverter)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            var valueOut = valueConverter(value);
            Values[name] = valueOut ?? throw new InvalidOperationException( $"Unable to create a data store value from the given value {value}.");
        }

        /// <summary>
        /// Stores the given values as a list in the store.
        /// </summary>
        public void SetValues<T>(string name, IEnumerable<T> values)
        {
            var listValue = new ListValue();
            var converted = values.Select(CreateDataStoreValue);
            listValue.Values.AddRange(converted);
            Values[name] = new DataStoreValue { ListValue = listValue };
        }

        /// <summary>
        /// Removes the value with the given name.
        /// </summary>
        public void Remove(string name)
        {
            if (Values.ContainsKey(name))
            {
                Values.Remove(name);
            }
        }

        /// <summary>
        /// Removes all the values from the store.
        /// </summary>
        public void Clear()
        {
            Values.Clear();
        }

        private static T GetDoubleValue<T>(DataStoreValue value)
        {
            switch (value.ValueCase)
            {
                case DataStoreValue.ValueOneofCase.IntValue:
                    return (T)Convert.ChangeType(value.IntValue, TypeCode.Double);
                case DataStoreValue.ValueOneofCase.DoubleValue:
                    return (T)Convert.ChangeType(value.DoubleValue, TypeCode.Double);
                case DataStoreValue.ValueOneofCase.StringValue:
                    return (T)(object) double.Parse(value.StringValue, CultureInfo.InvariantCulture);
                default:
                    throw new FormatException("The value can not be converted to type " + typeof(T).Name);
            }
        }

        private static int GetIntValue(DataStoreValue value)
        {
            switch (value.ValueCase)
            {
                case DataStoreValue.ValueOneofCase.IntValue:
                    return (int)Convert.ChangeType(value.IntValue, TypeCode.Int32);
                case DataStoreValue.ValueOneofCase.DoubleValue:
                    return (int)Convert.ChangeType(value.DoubleValue, TypeCode.Int32);
                case DataStoreValue.ValueOneofCase.StringValue:
                        return int.Parse(value.StringValue);
                default:
                    throw new FormatException("The value can not be converted to type " + typeof(int).Name);
            }
        }

        private static T GetStringValue<T>(DataStoreValue value)
        {
            switch (value.ValueCase)
            {
                case DataStoreValue.ValueOneofCase.IntValue:
                    return (T) (object) value.IntValue.ToString();
                case DataStoreValue.ValueOneofCase.BoolValue:
                    return (T) (object) value.BoolValue.ToString();
                case DataStoreValue.ValueOneofCase.DoubleValue:
                    return (T) (object) value.DoubleValue.ToString(CultureInfo.InvariantCulture);
                case DataStoreValue.ValueOneofCase.StringValue:
                        return (T) (object) value.StringValue;
                default:
                    throw new FormatException("The value can not be converted to type " + typeof(T).Name);
            }
        }

        private T GetBoolValue<T>(DataStoreValue value)
        {
            switch (value.ValueCase)
            {
                case DataStoreValue.ValueOneofCase.BoolValue:
                    return (T)(object)value.BoolValue;
                case DataStoreValue.ValueOneofCase.StringValue:
                    return (T)(object)bool.Parse(value.StringValue);
                default:
                    throw new FormatException("The value can not be converted to type " + typeof(T).Name);
            }
        }

        private T GetTypeValue<T>(DataStoreValue value)
        {
            if (value.ValueCase == DataStoreValue.ValueOneofCase.StringValue)
            {
                return (T)(object)Type.GetType(value.StringValue, false);
            }
            else
            {
                throw new FormatException("The value can not be converted to type " + typeof(T).Name);
            }
        }

        private static Vector3 ParseVector(string stringValue)
        {
            var items = stringValue.Split(';');
            var x = double.Parse(items[0], CultureInfo.InvariantCulture);
            var y = double.Parse(items[1], CultureInfo.InvariantCulture);
            var z = double.Parse(items[2], CultureInfo.InvariantCulture);
            var w = double.Parse(items[3], CultureInfo.InvariantCulture);

            return new Vector3(x, y, z, w);
        }

        private T GetValueInternal<T>(DataStoreValue value)
        {
            return (T) GetValueInternal(value, typeof(T));
        }

        private object GetValueInternal(DataStoreValue value, Type type)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            if (type == typeof(int))
            {
                return GetIntValue(value);
            }

            if (type == typeof(double))
            {
                return GetDoubleValue<double>(value);
            }

            if (type == typeof(bool))
            {
                return GetBoolValue<bool>(value);
            }

            if (type == typeof(Type))
            {
                return GetTypeValue<Type>(value);
            }

            if (type == typeof(string))
            {
                return GetStringValue<string>(value);
            }

            if (type == typeof(DataStore))
            {
                return value.StoreValue;
            }

            if (type == typeof(byte[]))
            {
                return value.BytesValue.ToByteArray();
            }

            if (type == typeof(Vector3))
            {
                return ParseVector(value.StringValue);
            }

            throw new NotSupportedException($"The requested type {type.FullName} is not supported.");
        }

        private Type GetValueType(DataStoreValue value)
        {
            switch (value.ValueCase)
            {
                case DataStoreValue.ValueOneofCase.IntValue:
                    return typeof(int);
                case DataStoreValue.ValueOneofCase.BoolValue:
                    return typeof(bool);
                case DataStoreValue.ValueOneofCase.DoubleValue:
                    return typeof(double);
                case DataStoreValue.ValueOneofCase.StringValue:
                    return typeof(string);
                case DataStoreValue.ValueOneofCase.BytesValue:
                    return typeof(byte[]);
                case DataStoreValue.ValueOneofCase.StoreValue:
                    return typeof(DataStore);

            }

            return null;
        }

        private UnknownFieldSet _unknownFields;

        public const int IdFieldNumber = 1;

        public const int ValuesFieldNumber = 2;

        private static readonly MessageParser<DataStore> _parser = new MessageParser<DataStore>(() => new DataStore());

        private static readonly MapField<string, DataStoreValue>.Codec _map_values_codec
            = new MapField<string, DataStoreValue>.Codec(FieldCodec.ForString(10u, ""), FieldCodec.ForMessage(18u, DataStoreValue.Parser), 18u);

        private string id_ = "";

        private readonly MapField<string, DataStoreValue> values_ = new MapField<string, DataStoreValue>();

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<DataStore> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return DataStoreReflection.Descriptor.MessageTypes[1]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public DataStore()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public DataStore(DataStore other) : this()
        {
            id_ = other.id_;
            values_ = other.values_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public DataStore Clone()
        {
            return new DataStore(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Id
        {
            get { return id_; }
            set { id_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public MapField<string, DataStoreValue> Values
        {
            get { return values_; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as DataStore);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(DataStore other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Id != other.Id)
            {
                return false;
            }
            if (!Values.Equals(other.Values))
            {
                return false;
            }
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (Id.Length != 0)
            {
                hash ^= Id.GetHashCode();
            }
            hash ^= Values.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (Id.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(Id);
            }
            values_.WriteTo(ref output, _map_values_codec);
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (Id.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(Id);
            }
            size += values_.CalculateSize(_map_values_codec);
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(DataStore other)
        {
            if (other == null)
            {
                return;
            }
            if (other.Id.Length != 0)
            {
                Id = other.Id;
            }
            values_.MergeFrom(other.values_);
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        Id = input.ReadString();
                        break;
                    case 18:
                        values_.AddEntriesFrom(ref input, _map_values_codec);
                        break;
                }
            }
        }
    }
}
