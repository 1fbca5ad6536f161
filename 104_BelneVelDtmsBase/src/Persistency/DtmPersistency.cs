/*
 * Stores a DTM in one binary layout and reads it back. The layout is a version number, then the
 * device type and the parameter document as XML strings, then an object count, then one property
 * block for the DTM and one for each channel. Load applies the device type before it reads any
 * property blocks, because initialization supplies the channels that receive those values.
 * WriteValue and ReadValue handle each value behind a type tag and recurse into dictionaries,
 * lists and nested classes. Properties are matched by name, so properties that were added, removed
 * or renamed lower the result to a partial load instead of failing it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Common.Xml.DTMInitSchema;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;

namespace BelneVel.Dtms.Base.Persistency
{
    /// <summary>
    /// Writes a DTM to a stream and reads it back: the device type it was initialised with, the
    /// parameter document, then the properties
    /// marked with <see cref="DtmPersistencyAttribute"/> of the DTM and of each of its channels,
    /// each value behind a <see cref="PropertyType"/> tag.
    /// </summary>
    public static class DtmPersistency
    {
        /// <summary>
        /// Written first. LoadDTM refuses any stream that starts with another number and returns
        /// InvalidVersion.
        /// </summary>
        private const int Version = 1;

        public static void Save(DtmBase dtm, Stream stream)
        {
            var writer = new BinaryWriter(stream);
            // The order of writes here must match LoadDTM step by step. Apart from the value tags,
            // the stream holds no markers to find fields again.
            writer.Write(Version);
            // Without a device description an empty string is written, and LoadDTM skips
            // initialization for a zero-length string.
            writer.Write(dtm.DeviceDescription == null ? string.Empty : new DTMInitRoot { fdt_DtmDeviceType = dtm.DeviceDescription.ToDtmDeviceType(dtm) }.ToString());
            writer.Write(dtm.Parameters == null ? string.Empty : SerializerHelper.ToString(dtm.Parameters));
            // The DTM is always block 0 and its channels follow in enumeration order. LoadDTM
            // pairs stored blocks with live objects by this index.
            var objects = new List<object> { dtm };
            objects.AddRange(dtm.Channels.Cast<object>());
            writer.Write(objects.Count);
            foreach (object instance in objects)
                WriteProperties(writer, instance);
            // The writer is flushed but not disposed, so the caller's stream stays open.
            writer.Flush();
        }

        public static LoadError Load(DtmBase dtm, Stream stream)
        {
            // A full load with no collector.
            return LoadDTM(dtm, stream, null);
        }

        /// <summary>
        /// Without a <paramref name="dtm"/> only the parameter document is read and handed to the
        /// <paramref name="collector"/>.
        /// </summary>
        public static LoadError LoadDTM(DtmBase dtm, Stream stream, IParameterCollector<string> collector)
        {
            // The reader is never disposed, so the caller's stream stays open after loading.
            var reader = new BinaryReader(stream);
            // Becomes false once any block holds a property that cannot be restored.
            bool complete = true;
            try
            {
                if (reader.ReadInt32() != Version)
                    return LoadError.InvalidVersion;
                string deviceType = reader.ReadString();
                string parameters = reader.ReadString();
                // The collector gets the raw parameter text before any parsing, so it has the text
                // even if later steps fail.
                collector?.SetParameter(parameters);
                if (dtm == null)
                    return LoadError.None;
                // The device type comes first: it gives the DTM its device description and
                // channels, whose properties follow.
                if (deviceType.Length > 0 && !dtm.Initialize(DTMInitRoot.Parse(deviceType).fdt_DtmDeviceType))
                    return LoadError.DataCorrupt;
                // An empty parameter string leaves the DTM's current Parameters as they are
                // instead of clearing them.
                if (parameters.Length > 0)
                    dtm.Parameters = DTMParameterRoot.Parse(parameters);
                var objects = new List<object> { dtm };
                objects.AddRange(dtm.Channels.Cast<object>());
                // The stored count may differ from the live one. For example, 3 stored blocks read
                // against a DTM with one channel (2 objects) read the third block with a null
                // instance. Its bytes are consumed, and the load is marked incomplete if the block
                // holds any property. Fewer stored blocks leave the remaining channels untouched.
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                    complete &= ReadProperties(reader, i < objects.Count ? objects[i] : null);
            }
            catch (Exception e) when (e is IOException || e is SerializationException || e is InvalidCastException || e is ArgumentException)
            {
                // A truncated stream raises EndOfStreamException, an IOException, and ends here as
                // DataCorrupt. Exceptions outside this filter reach the caller.
                return LoadError.DataCorrupt;
            }
            // DataCorruptButInitialized means the version, device type and parameters were applied
            // but some property values were not.
            return complete ? LoadError.None : LoadError.DataCorruptButInitialized;
        }

        private static IEnumerable<PropertyInfo> PersistentProperties(Type type)
        {
            // Takes instance properties, public or not, that have no index parameters and carry
            // DtmPersistencyAttribute. Sorting by ordinal name fixes the order that Save writes
            // in; reading matches by name.
            return type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(p => p.GetIndexParameters().Length == 0 && p.IsDefined(typeof(DtmPersistencyAttribute), true))
                .OrderBy(p => p.Name, StringComparer.Ordinal);
        }

        private static void WriteProperties(BinaryWriter writer, object instance)
        {
            // Each name is written before its value, so reading can match by name.
            var properties = PersistentProperties(instance.GetType()).ToList();
            writer.Write(properties.Count);
            foreach (PropertyInfo property in properties)
            {
                writer.Write(property.Name);
                WriteValue(writer, property.GetValue(instance, null));
            }
        }

        /// <summary>
        /// Returns false when a stored property is unknown or cannot be set; the others are
        /// still read.
        /// </summary>
        private static bool ReadProperties(BinaryReader reader, object instance)
        {
            bool complete = true;
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                // The lookup is by exact name. A renamed or removed property, or a null instance,
                // gives null.
                PropertyInfo property = instance == null ? null : PersistentProperties(instance.GetType()).FirstOrDefault(p => p.Name == name);
                // The value is read even when it will be thrown away, because skipping it would
                // misalign every later read. The declared type shapes rebuilt collections and
                // classes; object is used when no property matched.
                object value = ReadValue(reader, property?.PropertyType ?? typeof(object));
                // Read-only properties count as failures, just as unknown ones do.
                if (property == null || !property.CanWrite)
                {
                    complete = false;
                    continue;
                }
                try
                {
                    // A throwing setter arrives wrapped in TargetInvocationException and only
                    // marks the load incomplete. A value of the wrong type raises
                    // ArgumentException instead, which the filter in LoadDTM turns into
                    // DataCorrupt.
                    property.SetValue(instance, value, null);
                }
                catch (TargetInvocationException)
                {
                    complete = false;
                }
            }
            return complete;
        }

        private static void WriteValue(BinaryWriter writer, object value)
        {
            // Case order matters. byte[] is an IList, so it is matched before the list case, and
            // IDictionary is tested before IList. Enum values match none of the numeric cases and
            // fall to default.
            switch (value)
            {
                case null: writer.Write((byte)PropertyType.Null); break;
                case string s: writer.Write((byte)PropertyType.String); writer.Write(s); break;
                // The bytes are written with an Int32 length prefix, so three bytes become the
                // count 3 followed by the bytes.
                case byte[] bytes: writer.Write((byte)PropertyType.ArrayOfBytes); StreamHelper.WriteByteArray(writer, bytes); break;
                case bool b: writer.Write((byte)PropertyType.Bool); writer.Write(b); break;
                case byte b: writer.Write((byte)PropertyType.Byte); writer.Write(b); break;
                case sbyte b: writer.Write((byte)PropertyType.SByte); writer.Write(b); break;
                case short n: writer.Write((byte)PropertyType.Short); writer.Write(n); break;
                case ushort n: writer.Write((byte)PropertyType.UShort); writer.Write(n); break;
                case int n: writer.Write((byte)PropertyType.Int); writer.Write(n); break;
                case uint n: writer.Write((byte)PropertyType.UInt); writer.Write(n); break;
                case long n: writer.Write((byte)PropertyType.Long); writer.Write(n); break;
                case ulong n: writer.Write((byte)PropertyType.ULong); writer.Write(n); break;
                case float n: writer.Write((byte)PropertyType.Float); writer.Write(n); break;
                case double n: writer.Write((byte)PropertyType.Double); writer.Write(n); break;
                case char c: writer.Write((byte)PropertyType.Char); writer.Write(c); break;
                // Keys and values go through this same method, so nested dictionaries and lists
                // recurse. Entries are written in the dictionary's own enumeration order.
                case IDictionary dictionary:
                    writer.Write((byte)PropertyType.Dictionary);
                    writer.Write(dictionary.Count);
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        WriteValue(writer, entry.Key);
                        WriteValue(writer, entry.Value);
                    }
                    break;
                case IList list:
                    // Only ReadOnlyCollection<T> gets its own tag. ReadValue treats both tags
                    // alike and takes the concrete type from the target.
                    bool readOnly = value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(System.Collections.ObjectModel.ReadOnlyCollection<>);
                    writer.Write((byte)(readOnly ? PropertyType.ReadOnlyCollection : PropertyType.List));
                    writer.Write(list.Count);
                    foreach (object item in list)
                        WriteValue(writer, item);
                    break;
                default:
                    // A serializable type not covered above becomes a length-prefixed
                    // BinaryFormatter blob. Any other object is written as its own persistent
                    // properties, recursively.
                    if (value.GetType().IsSerializable)
                    {
                        writer.Write((byte)PropertyType.ISerializable);
                        using (var buffer = new MemoryStream())
                        {
                            new BinaryFormatter().Serialize(buffer, value);
                            StreamHelper.WriteByteArray(writer, buffer.ToArray());
                        }
                    }
                    else
                    {
                        writer.Write((byte)PropertyType.Class);
                        // An object without persistent properties writes a count of 0.
                        WriteProperties(writer, value);
                    }
                    break;
            }
        }

        /// <summary>
        /// The tag byte decides how to read. The type argument only shapes collections and nested
        /// classes, so a stored int comes back boxed as an int whatever the target.
        /// </summary>
        private static object ReadValue(BinaryReader reader, Type type)
        {
            switch ((PropertyType)reader.ReadByte())
            {
                case PropertyType.Null: return null;
                case PropertyType.String: return reader.ReadString();
                case PropertyType.ArrayOfBytes: return StreamHelper.ReadByteArray(reader);
                case PropertyType.Bool: return reader.ReadBoolean();
                case PropertyType.Byte: return reader.ReadByte();
                case PropertyType.SByte: return reader.ReadSByte();
                case PropertyType.Short: return reader.ReadInt16();
                case PropertyType.UShort: return reader.ReadUInt16();
                case PropertyType.Int: return reader.ReadInt32();
                case PropertyType.UInt: return reader.ReadUInt32();
                case PropertyType.Long: return reader.ReadInt64();
                case PropertyType.ULong: return reader.ReadUInt64();
                case PropertyType.Float: return reader.ReadSingle();
                case PropertyType.Double: return reader.ReadDouble();
                case PropertyType.Char: return reader.ReadChar();
                case PropertyType.Dictionary:
                {
                    // A non-generic target, such as object for an unmatched property, falls back
                    // to Dictionary<object, object>. The result must still be assignable to the
                    // property, or setting it fails.
                    Type[] arguments = type.IsGenericType ? type.GetGenericArguments() : new[] { typeof(object), typeof(object) };
                    var dictionary = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(arguments));
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        object key = ReadValue(reader, arguments[0]);
                        // Assigning through the indexer lets a later duplicate key overwrite an
                        // earlier one instead of throwing.
                        dictionary[key] = ReadValue(reader, arguments[1]);
                    }
                    return dictionary;
                }
                case PropertyType.List:
                case PropertyType.ReadOnlyCollection:
                {
                    // The element type comes from the array's element type or the first generic
                    // argument, and otherwise is object. An int[] target gives a List<int>, which
                    // is then copied into an int[].
                    Type item = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++)
                        list.Add(ReadValue(reader, item));
                    if (type.IsArray)
                    {
                        Array array = Array.CreateInstance(item, list.Count);
                        list.CopyTo(array, 0);
                        return array;
                    }
                    // The list is returned when the target accepts a List<T>, for example IList<T>
                    // or object. Otherwise it is wrapped in a ReadOnlyCollection<T>, which fits
                    // ReadOnlyCollection<T> properties.
                    return type.IsAssignableFrom(list.GetType())
                        ? list
                        : Activator.CreateInstance(typeof(System.Collections.ObjectModel.ReadOnlyCollection<>).MakeGenericType(item), list);
                }
                case PropertyType.ISerializable:
                    // The whole blob is read before it is deserialized, so a short stream fails
                    // with EndOfStreamException first.
                    using (var buffer = new MemoryStream(StreamHelper.ReadByteArray(reader)))
                        return new BinaryFormatter().Deserialize(buffer);
                case PropertyType.Class:
                {
                    // Needs a parameterless constructor, which may be non-public. The nested
                    // object's own completeness result is not passed on to the caller.
                    object instance = Activator.CreateInstance(type, true);
                    ReadProperties(reader, instance);
                    return instance;
                }
                default:
                    // After an unknown tag the stream cannot be followed, so reading stops with
                    // this exception.
                    throw new InvalidDataException("Unknown property type tag.");
            }
        }
    }
}
