/*
 * Wraps XmlSerializer for strings, files and streams, each call building a serializer for the
 * static type T.
 */
namespace BelneVel.CoreUtil.IO
{
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Reads and writes objects as XML with the <see cref="XmlSerializer"/>.
    /// </summary>
    public static class XmlSerializerHelper
    {
        public static string SerializeToString<T>(T value)
        {
            // A StringWriter reports UTF-16, so the declaration in the string says encoding
            // utf-16.
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static void SerializeToFile<T>(this T value, string fileName)
        {
            // Creates or overwrites the file, indented; it can be called as an extension on the
            // value.
            using (var writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
            }
        }

        public static T DeserializeFromString<T>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                // The XML root must match what XmlSerializer expects for T, otherwise Deserialize
                // throws InvalidOperationException.
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        public static T DeserializeFromFile<T>(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                return DeserializeFromStream<T>(stream, false);
            }
        }

        public static T DeserializeFromStream<T>(Stream stream, bool leaveOpen)
        {
            // With leaveOpen true, the caller's stream stays usable after the reader is disposed.
            using (var reader = XmlReader.Create(stream, new XmlReaderSettings { CloseInput = !leaveOpen }))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
