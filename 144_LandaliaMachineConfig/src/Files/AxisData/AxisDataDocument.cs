using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.AxisData
{
    /// <summary>
    /// Represents an AxisDat file.
    /// </summary>
    public class AxisDataDocument : IMachineConfigFile
    {
        /// <summary>
        /// Gets the default namespace.
        /// </summary>
        public static XNamespace DefaultNamespace
        {
            // With no namespace, child elements are unqualified. This matches the
            // noNamespaceSchemaLocation attribute that SetNamespaces adds.
            get { return XNamespace.None; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisDataDocument"/> class which
        /// contains namespaces.
        /// </summary>
        public AxisDataDocument(XNamespace ns, bool includeAdditionalNamespaces)
        {
            // The root wrapper is built first so that the document holds the same XElement.
            // Changes made through DynDat therefore show in Document.
            this.DynDat = new DynDatElement(ns + "DynDat");

            this.Document = new XDocument(
                new XDeclaration("1.0", "utf-8", string.Empty),
                this.DynDat.Element);

            // Setting the flag to false leaves the root with no xsi or schema attributes.
            if (includeAdditionalNamespaces)
            {
                this.SetNamespaces();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisDataDocument"/> class.
        /// </summary>
        public AxisDataDocument()
            : this(DefaultNamespace, true)
        {
        }

        /// <summary>
        /// The loaded root is wrapped as DynDat without checking its name. A null document throws
        /// ArgumentNullException.
        /// </summary>
        private AxisDataDocument(XDocument document)
        {
            this.Document = document ?? throw new ArgumentNullException("document");

            this.DynDat = new DynDatElement(document.Root);
        }

        /// <summary>
        /// Writes the document to the stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void WriteTo(Stream stream)
        {
            this.Save(stream);
        }
        /// <summary>
        /// Gets the document.
        /// </summary>
        public XDocument Document { get; }

        /// <summary>
        /// Gets the dynamic data.
        /// </summary>
        public DynDatElement DynDat { get; }

        /// <summary>
        /// Loads an AxisDat document from a stream.
        /// </summary>
        public static AxisDataDocument Load(Stream stream)
        {
            return new AxisDataDocument(XDocument.Load(stream));
        }

        /// <summary>
        /// Loads an AxisDat document from a TextReader.
        /// </summary>
        public static AxisDataDocument Load(TextReader reader)
        {
            return new AxisDataDocument(XDocument.Load(reader));
        }

        /// <summary>
        /// Loads an AxisDat document from an XmlReader.
        /// </summary>
        public static AxisDataDocument Load(XmlReader reader)
        {
            return new AxisDataDocument(XDocument.Load(reader));
        }

        /// <summary>
        /// Parses the specified XML into an <see cref="AxisDataDocument"/> instance.
        /// </summary>
        /// <param name="xml">XML to parse.</param>
        /// <returns>An instance of <see cref="AxisDataDocument"/> with the parsed XML.</returns>
        public static AxisDataDocument Parse(string xml)
        {
            return new AxisDataDocument(XDocument.Parse(xml));
        }

        /// <summary>
        /// Save the document to a file.
        /// </summary>
        public void Save(string filePath)
        {
            // FileMode.Create truncates an existing file before writing.
            using (var fileStream = new FileStream(filePath, FileMode.Create))
            {
                Save(fileStream);
            }
        }

        /// <summary>
        /// Save the document to a Stream.
        /// </summary>
        /// <param name="stream">Stream to write to.</param>
        public void Save(Stream stream)
        {
            this.Document.Save(stream);
        }

        /// <summary>
        /// Save the document to a TextWriter.
        /// </summary>
        /// <param name="textWriter">TextWriter to write to.</param>
        public void Save(TextWriter textWriter)
        {
            this.Document.Save(textWriter);
        }

        /// <summary>
        /// Save the document to an XmlWriter.
        /// </summary>
        /// <param name="xmlWriter">XmlWriter to write to.</param>
        public void Save(XmlWriter xmlWriter)
        {
            this.Document.Save(xmlWriter);
        }

        /// <summary>
        /// Serializes this instance into an XML string.
        /// </summary>
        /// <returns>XML string with this instance serialized.</returns>
        public override string ToString()
        {
            // A plain StringWriter reports UTF-16, so the XML declaration would name that
            // encoding. The writer used here is expected to report utf-8 to match the
            // constructor's declaration.
            using (var stringWriter = new Utf8StringWriter())
            {
                this.Save(stringWriter);
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// The xsi prefix is declared on the root before the attribute that uses it, so the schema
        /// location is written with that prefix.
        /// </summary>
        private void SetNamespaces()
        {
            var xsi = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");
            var xsd = XNamespace.Get("../../../System/Common/Schemes/AxisData.xsd");

            // An explicit xmlns attribute is added only for a real namespace. For the default
            // none, no xmlns is written.
            if (this.DynDat.Element.Name.Namespace != XNamespace.None)
            {
                this.DynDat.Element.SetAttributeValue("xmlns", this.DynDat.Element.Name.Namespace);
            }

            this.DynDat.Element.SetAttributeValue(XNamespace.Xmlns + "xsi", xsi);
            this.DynDat.Element.SetAttributeValue(xsi + "noNamespaceSchemaLocation", xsd);
        }
    }
}
