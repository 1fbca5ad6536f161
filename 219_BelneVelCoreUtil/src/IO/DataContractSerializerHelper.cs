/*
 * Wraps DataContractSerializer for strings, files and streams; each call builds a serializer for
 * the static type T, so reading back needs the same T that was written.
 */
namespace BelneVel.CoreUtil.IO
{
    using System.IO;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// Reads and writes objects as XML with the <see cref="DataContractSerializer"/>.
    /// </summary>
    public static class DataContractSerializerHelper
    {
        /// <summary>
        /// The object as XML on one line (a console progress line, a manifest entry).
        /// </summary>
        public static string SerializeToString<T>(this T value)
        {
            var text = new StringBuilder();
            // With no declaration and the default unindented settings the XML stays on one line;
            // the text is read only after the writer is disposed, which flushes it into the
            // builder.
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                new DataContractSerializer(typeof(T)).WriteObject(writer, value);
            }

            return text.ToString();
        }

        public static void SerializeToFile<T>(T value, string fileName)
        {
            // Creates or overwrites the file, indented and with an XML declaration.
            using (var writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
            {
                new DataContractSerializer(typeof(T)).WriteObject(writer, value);
            }
        }

        public static T DeserializeFromString<T>(string xml)
        {
            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
            }
        }

        public static T DeserializeFromFile<T>(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                // Passing false lets the reader close the file; the using still closes it if
                // creating the reader fails.
                return DeserializeFromStream<T>(stream, false);
            }
        }

        public static T DeserializeFromStream<T>(Stream stream, bool leaveOpen)
        {
            // Disposing the reader closes the stream only when leaveOpen is false.
            var reader = XmlReader.Create(stream, new XmlReaderSettings { CloseInput = !leaveOpen });
            using (reader)
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
            }
        }
    }
}
