/*
 * Extension methods that turn an object into compact XML text and back with XmlSerializer.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.BasisTech.InlineForms.Helper
{
    public static class SerializeHelper
    {
        public static T Deserialize<T>(this string toDeserialize)
        {
            var xmlSerializer = new XmlSerializer(typeof(T));
            var textReader = new StringReader(toDeserialize);
            return (T)xmlSerializer.Deserialize(textReader);
        }

        public static string Serialize<T>(this T toSerialize)
        {
            var xmlSerializer = new XmlSerializer(typeof(T));
            var memoryStream = new MemoryStream();
            var wSettings = new XmlWriterSettings
            {
                ConformanceLevel = ConformanceLevel.Auto,
                OmitXmlDeclaration = true,
                Encoding = Encoding.UTF8,
                Indent = false
            };
            var ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace keeps the serializer from adding its
            // default xsi and xsd namespace declarations to the root element.
            ns.Add(string.Empty, string.Empty);
            var xmlWriter = XmlWriter.Create(memoryStream, settings: wSettings);
            xmlSerializer.Serialize(xmlWriter, toSerialize, ns);
            var value = Encoding.UTF8.GetString(memoryStream.ToArray());

            // With Encoding.UTF8 the writer emits a byte order mark, which GetString keeps as a
            // leading U+FEFF character; it is cut off here so the result starts with the element
            // text.
            var preamble = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble());
            return value.StartsWith(preamble) ? value.Remove(0, preamble.Length) : value;
        }
    }
}
