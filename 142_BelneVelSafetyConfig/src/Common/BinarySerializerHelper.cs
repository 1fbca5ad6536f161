/*
 * Moves objects that read and write themselves through BinaryReader and BinaryWriter to and from
 * files, streams and byte arrays, and reads and writes fixed-length, zero-padded string fields.
 * The file overload of Deserialize opens the file for shared reading and passes the stream to the
 * stream overload. That overload builds a T with its parameterless constructor and lets it read
 * its own fields. ReadString and WriteString both use Encoding.Default, so a field written with a
 * given len reads back with the same len.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Common.SafFileSerializer.SctlPara;

namespace BelneVel.SafetyConfig.Common
{
    /// <summary>
    ///     Collection of helpers for serializing / deserializing data to/from
    ///     binary UI, F_IAC, F_PRO and F_SLO files.
    /// </summary>
    public static class BinarySerializerHelper
    {
        #region Public Methods

        public static T Deserialize<T>(string filename) where T : IBinaryReadable, new()
        {
            using (var stream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return Deserialize<T>(stream);
            }
        }

        /// <summary>
        /// Disposing the BinaryReader also closes the passed stream, so the caller cannot use that
        /// stream afterwards.
        /// </summary>
        public static T Deserialize<T>(this Stream stream) where T : IBinaryReadable, new()
        {
            using (var reader = new BinaryReader(stream))
            {
                var deserializedElement = new T();
                deserializedElement.ReadBinary(reader);
                return deserializedElement;
            }
        }

        /// <summary>
        /// Reads exactly len bytes and returns the text before the first 0x00 byte. For len 8 and
        /// the bytes 'A','B',0,0,0,0,0,0 the loop stops at i = 2 and the result is "AB". A len of 0
        /// yields an empty string, and a negative len throws.
        /// </summary>
        public static string ReadString(this BinaryReader reader, [CanBeZero] int len)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            if (len < 0)
            {
                throw new ArgumentException("len");
            }

            var buffer = reader.ReadBytes(len);

            // cut string at 0x00 character
            for (var i = 0; i < len; i++)
            {
                if (buffer[i] == 0)
                {
                    len = i;
                    break;
                }
            }

            return Encoding.Default.GetString(buffer, 0, len);
        }

        public static byte[] Serialize(IBinaryWritable o)
        {
            if (o == null)
            {
                throw new ArgumentNullException("o");
            }

            using (var stream = new MemoryStream())
            {
                // The writer is disposed first so all written data is flushed into the
                // MemoryStream; ToArray still works on a closed MemoryStream.
                using (var writer = new BinaryWriter(stream))
                {
                    o.WriteBinary(writer);
                }

                return stream.ToArray();
            }
        }

        public static void Serialize(string filename, IBinaryWritable o)
        {
            if (filename == null)
            {
                throw new ArgumentNullException("filename");
            }

            if (o == null)
            {
                throw new ArgumentNullException("o");
            }

            // FileMode.Create replaces an existing file, so its old content is lost.
            using (var stream = File.Open(filename, FileMode.Create, FileAccess.Write))
            {
                using (var writer = new BinaryWriter(stream))
                {
                    o.WriteBinary(writer);
                }
            }
        }

        public static byte[] Serialize(List<Device> os)
        {
            if (os == null)
            {
                throw new ArgumentNullException("os");
            }

            using (var stream = new MemoryStream())
            {
                using (var writer = new BinaryWriter(stream))
                {
                    // Records are written back to back in list order with no count or separator,
                    // so a reader must know how many follow. An empty list gives an empty array.
                    foreach (var o in os)
                    {
                        o.WriteBinary(writer);
                    }
                }

                return stream.ToArray();
            }
        }

        /// <summary>
        ///     Writes a string to the binary writer. The string is padded with 0x00 characters up to len bytes.
        ///     If the string is empty, len bytes are written to the stream.
        /// </summary>
        /// <param name="writer">Binary writer to write to.</param>
        /// <param name="value">String to write.</param>
        /// <param name="len">Number of characters to write.</param>
        public static void WriteString(this BinaryWriter writer, string value, [CanBeZero] int len)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (len < 0)
            {
                throw new ArgumentException("len");
            }

            // The buffer starts as len zero bytes, which provides the padding. A value whose
            // encoded bytes exceed len makes Array.Copy throw, so the field is not cut short
            // without notice.
            var chars = new byte[len];
            var valueBytes = Encoding.Default.GetBytes(value);

            Array.Copy(valueBytes, 0, chars, 0, valueBytes.Length);

            writer.Write(chars);
        }

        #endregion Public Methods
    }
}
