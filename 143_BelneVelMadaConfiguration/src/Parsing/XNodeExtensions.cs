/*
 * Serialises an XML node to a byte array without an XML declaration. The first overload turns
 * SaveOptions into writer settings: it indents unless DisableFormatting is set and defaults to
 * UTF-8 without a byte order mark. It then calls the second overload, which writes the node into a
 * memory stream.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    internal static class XNodeExtensions
    {
        public static byte[] ToByteArray(this XNode node, SaveOptions options = SaveOptions.None, Encoding encoding = null)
        {
            var settings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true,
                Indent = (options & SaveOptions.DisableFormatting) == 0,
                Encoding = encoding ?? DefaultEncoding
            };
            if ((options & SaveOptions.OmitDuplicateNamespaces) != 0)
            {
                settings.NamespaceHandling |= NamespaceHandling.OmitDuplicates;
            }

            return node.ToByteArray(settings);
        }

        public static byte[] ToByteArray(this XNode node, XmlWriterSettings settings)
        {
            using (var stream = new MemoryStream())
            {
                // The writer is disposed before ToArray so that its buffered output is flushed
                // into the stream first; reading the stream earlier could return incomplete bytes.
                using (var writer = XmlWriter.Create(stream, settings))
                {
                    node.WriteTo(writer);
                }

                return stream.ToArray();
            }
        }

        private static Encoding DefaultEncoding { get; } = new UTF8Encoding(false);
    }
}
