using System;
using System.IO;
using BelneVel.Dtms.Common.DataTypes;
using BelneVel.Dtms.Common.Interfaces;

namespace BelneVel.Dtms.Common.Helpers
{
    /// <summary>
    /// Serializer for objects of type <see cref="IBinaryWritable"/> and(or) <see cref="IBinaryReadable"/>
    /// </summary>
    /// <remarks>
    /// Use Read()/Write() for objects which already inherit from <see cref="IBinaryReadable"/>/<see cref="IBinaryWritable"/>
    /// </remarks>
    public static class BinarySerializerHelper
    {
        /// <summary>
        /// Deserializes an object which derives from <see cref="IBinaryReadable"/> from the given stream
        /// </summary>
        /// <typeparam name="T">Type of the object to deserialize</typeparam>
        /// <param name="stream">The stream to read from</param>
        /// <returns>The object the stream is read into</returns>
        public static T Deserialize<T>(this Stream stream) where T : IBinaryReadable, new()
        {
            // Disposing the reader also closes the caller's stream, so the stream cannot be reused
            // after this call.
            using (var reader = new BinaryReader(stream))
            {
                T t = new T();
                t.ReadBinary(reader);
                return t;
            }
        }

        /// <summary>
        /// Deserializes an object which derives from <see cref="IBinaryReadable"/> from the given byte array
        /// </summary>
        /// <typeparam name="T">Type of the object to deserialize</typeparam>
        /// <param name="bytes">Byte array containing all required information</param>
        /// <returns>The object the byte array is read into</returns>
        public static T Deserialize<T>(byte[] bytes) where T : IBinaryReadable, new()
        {
            using (MemoryStream stream = new MemoryStream(bytes))
                return Deserialize<T>(stream);
        }

        public static T Read<T>(this BinaryReader reader) where T : IBinaryReadable, new()
        {
            T t = new T();
            t.ReadBinary(reader);
            return t;
        }

        /// <summary>
        /// Expects an Int32 count prefix before the items; WriteArray writes no such prefix, so a
        /// caller must write the count itself.
        /// </summary>
        public static T[] ReadArray<T>(this BinaryReader reader) where T : IBinaryReadable, new()
        {
            var entriesCount = reader.ReadInt32();
            return reader.ReadArray<T>(entriesCount);
        }

        public static T[] ReadArray<T>(this BinaryReader reader, int count) where T : IBinaryReadable, new()
        {
            // A negative count makes the array allocation throw; a count of zero returns an empty
            // array without reading anything.
            T[] arr = new T[count];
            for (int i = 0; i < count; i++)
            {
                arr[i] = new T();
                arr[i].ReadBinary(reader);
            }
            return arr;
        }

        /// <summary>
        /// Always consumes 16 bytes; at the end of the stream ReadBytes returns fewer, and the
        /// UInt128 constructor receives a shorter array.
        /// </summary>
        public static UInt128 ReadUInt128(this BinaryReader reader)
        {
            return new UInt128(reader.ReadBytes(16));
        }


        public static byte[] Serialize(IBinaryWritable o)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The writer is disposed before ToArray so its buffered output is flushed; ToArray
                // still works on a closed MemoryStream.
                using (BinaryWriter writer = new BinaryWriter(stream))
                    o.WriteBinary(writer);
                return stream.ToArray();
            }
        }


        public static void Write(this BinaryWriter writer, UInt128 value)
        {
            writer.Write(value.ToByteArray());
        }


        /// <summary>
        /// Writes only the items, with no length prefix, and throws if content is null.
        /// </summary>
        public static void WriteArray<T>(this BinaryWriter writer, T[] content) where T : IBinaryWritable
        {
            foreach (T iBinaryWritable in content)
            {
                iBinaryWritable.WriteBinary(writer);
            }
        }


    }
}
