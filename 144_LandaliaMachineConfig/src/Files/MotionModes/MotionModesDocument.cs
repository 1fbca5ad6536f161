/*
 * Wraps an XDocument whose root is a MotionModes element and gives it parse, load and save entry
 * points. A new document gets an XML declaration and, optionally, namespace and schema-location
 * attributes on the root. A loaded document is wrapped as it is, and its root is handed to
 * MotionModesElement. The document and the element object edit the same XML tree, so changes made
 * through MotionModes appear in every later save.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MotionModes
{
    public class MotionModesDocument : IMachineConfigFile
    {
        /// <summary>
        /// Uses no namespace and adds the xsi attributes.
        /// </summary>
        public MotionModesDocument() : this(DefaultNamespace, true)
        {
        }

        public MotionModesDocument(XNamespace ns, bool includeAdditionalNamespaces)
        {
            // The root element is created first and then placed into the new document, so
            // MotionModes.Element is the document's Root.
            MotionModes = new MotionModesElement(ns + "MotionModes");
            Document = new XDocument(new XDeclaration("1.0", "utf-8", string.Empty), MotionModes.Element);
            if (includeAdditionalNamespaces)
            {
                SetNamespaces();
            }
        }

        private MotionModesDocument(XDocument document)
        {
            // A null document is rejected here; for non-null input, MotionModesElement wraps
            // whatever Root the parsed or loaded XDocument has.
            Document = document ?? throw new ArgumentNullException(nameof(document));
            MotionModes = new MotionModesElement(document.Root);
        }

        /// <summary>
        /// Implemented explicitly, so IMachineConfigFile callers write through the stream overload
        /// of Save.
        /// </summary>
        void IMachineConfigFile.WriteTo(Stream stream)
        {
            Save(stream);
        }

        /// <summary>
        /// XNamespace.None means element names carry no namespace unless a caller passes another
        /// one.
        /// </summary>
        public static XNamespace DefaultNamespace { get; } = XNamespace.None;

        public MotionModesElement MotionModes { get; }

        public XDocument Document { get; }

        public static MotionModesDocument Parse(string xml)
        {
            return new MotionModesDocument(XDocument.Parse(xml));
        }

        public static MotionModesDocument Load(Stream stream)
        {
            return new MotionModesDocument(XDocument.Load(stream));
        }

        public static MotionModesDocument Load(TextReader reader)
        {
            return new MotionModesDocument(XDocument.Load(reader));
        }

        public static MotionModesDocument Load(XmlReader reader)
        {
            return new MotionModesDocument(XDocument.Load(reader));
        }

        public void Save(string filePath)
        {
            // FileMode.Create overwrites an existing file, and the using block closes the file
            // after the save.
            using (var fileStream = new FileStream(filePath, FileMode.Create))
            {
                Save(fileStream);
            }
        }

        public void Save(Stream stream)
        {
            Document.Save(stream);
        }

        public void Save(TextWriter textWriter)
        {
            Document.Save(textWriter);
        }

        public void Save(XmlWriter xmlWriter)
        {
            Document.Save(xmlWriter);
        }

        /// <summary>
        /// XDocument.Save with a TextWriter takes the declared encoding from the writer, so the
        /// writer type decides the encoding the returned string declares.
        /// </summary>
        public override string ToString()
        {
            using (var writer = new Utf8StringWriter())
            {
                Save(writer);
                return writer.ToString();
            }
        }

        private void SetNamespaces()
        {
            XNamespace schemaInstanceNs = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");
            XNamespace schemaLocationNs = XNamespace.Get("../../../System/Common/Schemes/MotionModes.xsd");
            // An explicit xmlns attribute is set only when the root actually has a namespace; for
            // XNamespace.None nothing is added.
            if (MotionModes.Element.Name.Namespace != XNamespace.None)
            {
                MotionModes.Element.SetAttributeValue("xmlns", MotionModes.Element.Name.Namespace);
            }
            // Declares the xsi prefix, then points noNamespaceSchemaLocation at a relative schema
            // path, which is held as an XNamespace but serialized as the attribute's text.
            MotionModes.Element.SetAttributeValue(XNamespace.Xmlns + "xsi", schemaInstanceNs);
            MotionModes.Element.SetAttributeValue(schemaInstanceNs + "noNamespaceSchemaLocation", schemaLocationNs);
        }
    }
}
