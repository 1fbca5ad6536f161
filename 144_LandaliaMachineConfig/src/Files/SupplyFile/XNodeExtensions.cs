/*
 * Serializes an XML node to a byte array through an XmlWriter over a MemoryStream, never writing
 * an XML declaration.
 */
using System.IO;
using System.Text;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.SupplyFile
{
    internal static class XNodeExtensions
    {
        public static byte[] ToByteArray(this XNode node, SaveOptions options = SaveOptions.None, Encoding encoding = null)
        {
            // Indentation is on unless DisableFormatting is set; for example,
            // SaveOptions.DisableFormatting produces unindented output.
            var settings = new System.Xml.XmlWriterSettings
            {
                OmitXmlDeclaration = true,
                Indent = (options & SaveOptions.DisableFormatting) == 0,
                Encoding = encoding ?? DefaultEncoding
            };
            // OmitDuplicateNamespaces maps onto NamespaceHandling.OmitDuplicates in the writer
            // settings.
            if ((options & SaveOptions.OmitDuplicateNamespaces) != 0)
                settings.NamespaceHandling |= System.Xml.NamespaceHandling.OmitDuplicates;
            return node.ToByteArray(settings);
        }

        public static byte[] ToByteArray(this XNode node, System.Xml.XmlWriterSettings settings)
        {
            using (var memoryStream = new MemoryStream())
            {
                // The writer is disposed before ToArray, so its buffered output is flushed into
                // the stream first.
                using (var xmlTextWriter = System.Xml.XmlWriter.Create(memoryStream, settings))
                    node.WriteTo(xmlTextWriter);

                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// UTF-8 without a byte order mark, so with the declaration omitted the bytes begin
        /// directly with the node's markup.
        /// </summary>
        private static Encoding DefaultEncoding { get; } = new UTF8Encoding(false);
    }
}
