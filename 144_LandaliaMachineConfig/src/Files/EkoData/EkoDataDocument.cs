using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Provides a document with typed access to the underlying XML structure.
    /// </summary>
    public class EkoDataDocument : IMachineConfigFile
    {
        #pragma warning disable CallingVirtualMethodsInConstructorsCheck

        /// <summary>
        /// Initializes a new instance of the <see cref="EkoDataDocument"/> class.
        /// </summary>
        public EkoDataDocument()
            : this(DefaultNamespace, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EkoDataDocument"/> class with the given namespace.
        /// </summary>
        /// <param name="ns">The namespace of the EkoDataElement.</param>
        /// <param name="includeAdditionalNamespaces">Whether the Landalia specific namespace definitions should be included.</param>
        public EkoDataDocument(XNamespace ns, bool includeAdditionalNamespaces)
        {
            // The root name is built from the given namespace, so every child created through the
            // element wrappers uses it.
            this.EkoData = new EkoDataElement(ns + "EKOData");
            // The document holds the wrapper's own element, so changes made through EkoData are
            // what Save writes.
            this.Document = new XDocument(new XDeclaration("1.0", "utf-8", string.Empty), this.EkoData.Element);
            // Namespace declarations are added only on request; the parameterless constructor
            // requests them.
            if (includeAdditionalNamespaces)
            {
                this.SetNamespaces();
            }
        }

        #pragma warning restore CallingVirtualMethodsInConstructorsCheck

        /// <summary>
        /// Initializes a new instance of the <see cref="EkoDataDocument"/> class from an existing XDocument.
        /// </summary>
        /// <param name="document">The existing <see cref="XDocument"/> to be encapsulated.</param>
        private EkoDataDocument(XDocument document)
        {
            // A null document throws ArgumentNullException. The existing root is wrapped as it is,
            // without SetNamespaces.
            this.Document = document ?? throw new ArgumentNullException(nameof(document));
            this.EkoData = new EkoDataElement(document.Root);
        }

        /// <summary>
        /// The interface write goes through the same Save(Stream) path as direct callers.
        /// </summary>
        void IMachineConfigFile.WriteTo(Stream stream)
        {
            this.Save(stream);
        }

        /// <summary>
        /// No namespace, so the default element names built in the wrappers are unqualified.
        /// </summary>
        public static XNamespace DefaultNamespace
        {
            get { return XNamespace.None; }
        }

        /// <summary>
        /// The EKOData element of the document.
        /// </summary>
        public EkoDataElement EkoData { get; }

        /// <summary>
        /// The encapsulated document.
        /// </summary>
        public XDocument Document { get; }

        /// <summary>
        /// Parses an EKOData document from a string.
        /// </summary>
        /// <param name="xml">The string to parse.</param>
        /// <returns>The parsed document.</returns>
        public static EkoDataDocument Parse(string xml)
        {
            return new EkoDataDocument(XDocument.Parse(xml));
        }

        /// <summary>
        /// Loads an EKOData document from a stream.
        /// </summary>
        /// <param name="stream">The stream to read.</param>
        /// <returns>The loaded document.</returns>
        public static EkoDataDocument Load(Stream stream)
        {
            return new EkoDataDocument(XDocument.Load(stream));
        }

        /// <summary>
        /// Loads an EKOData document from a <see cref="TextReader"/>.
        /// </summary>
        /// <param name="reader">The reader to read with.</param>
        /// <returns>The loaded document.</returns>
        public static EkoDataDocument Load(TextReader reader)
        {
            return new EkoDataDocument(XDocument.Load(reader));
        }

        /// <summary>
        /// Loads an EKOData document from an <see cref="XmlReader" />.
        /// </summary>
        /// <param name="reader">The XmlReader to read with.</param>
        /// <returns>The loaded document.</returns>
        public static EkoDataDocument Load(XmlReader reader)
        {
            return new EkoDataDocument(XDocument.Load(reader));
        }

        /// <summary>
        /// Saves the document to the specified file.
        /// </summary>
        /// <param name="filePath">The path of the file.</param>
        public void Save(string filePath)
        {
            // FileMode.Create overwrites an existing file.
            using (FileStream stream = new FileStream(filePath, FileMode.Create))
            {
                this.Save(stream);
            }
        }

        /// <summary>
        /// Saves the document to a stream.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        public void Save(Stream stream)
        {
            // The stream is not closed here; the caller owns it.
            this.Document.Save(stream);
        }

        /// <summary>
        /// Saves the document to the specified TextWriter.
        /// </summary>
        /// <param name="textWriter">The target <see cref="TextWriter" />.</param>
        public void Save(TextWriter textWriter)
        {
            this.Document.Save(textWriter);
        }

        /// <summary>
        /// Saves the document to an <see cref="XmlWriter" />.
        /// </summary>
        /// <param name="xmlWriter">The target writer.</param>
        public void Save(XmlWriter xmlWriter)
        {
            this.Document.Save(xmlWriter);
        }

        /// <summary>
        /// Serializes the document to a string.
        /// </summary>
        /// <returns>The document as a string.</returns>
        public override string ToString()
        {
            using (Utf8StringWriter writer = new Utf8StringWriter())
            {
                this.Save(writer);
                return writer.ToString();
            }
        }

        private void SetNamespaces()
        {
            XNamespace xsi = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");
            // A relative schema path, which schema tools resolve against the saved file's
            // location.
            XNamespace noNamespaceSchemaLocation = XNamespace.Get("../../../System/Common/Schemes/EKOData.xsd");
            // The default namespace is declared explicitly only when the root is in a namespace; a
            // root with no namespace gets no xmlns attribute.
            if (this.EkoData.Element.Name.Namespace != XNamespace.None)
            {
                this.EkoData.Element.SetAttributeValue("xmlns", this.EkoData.Element.Name.Namespace);
            }

            // The xsi prefix is declared before the schema location attribute, so LINQ to XML
            // writes that attribute with the xsi prefix instead of a generated one.
            this.EkoData.Element.SetAttributeValue(XNamespace.Xmlns + "xsi", xsi);
            this.EkoData.Element.SetAttributeValue(xsi + "noNamespaceSchemaLocation", noNamespaceSchemaLocation);
        }
    }
}
