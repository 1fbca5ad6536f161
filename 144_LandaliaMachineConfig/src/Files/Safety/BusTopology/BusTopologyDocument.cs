/*
 * Owns the XDocument for a bus-topology file and exposes its root as a BusTopologyElement.
 * Documents are either built empty through the public constructors or wrapped by Parse and the
 * Load overloads. Every Save overload, and ToString through Save, may first write namespace and
 * schema attributes onto the root. WriteTo also routes through Save(Stream), so saving a document
 * that was never parsed changes its root element each time.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace Landalia.MachineConfig.Files.Safety.BusTopology
{
    public class BusTopologyDocument :
        IMachineConfigFile
    {
        /// <summary>
        /// Nullable on purpose. The public constructor sets it to true or false, while the private
        /// constructor used by Parse and Load leaves it null. Because the save methods test "==
        /// true", a loaded document is never given the extra namespace attributes.
        /// </summary>
        private readonly bool? includeAdditionalNamespaces;
        private readonly XDocument document;

        public BusTopologyDocument() :
            this(DefaultNamespace, true)
        {
        }

        public BusTopologyDocument(XNamespace ns, bool includeAdditionalNamespaces)
        {
            this.includeAdditionalNamespaces = includeAdditionalNamespaces;
            // The root wrapper creates its own XElement under the given namespace, and the
            // XDocument then adopts that same element as its root.
            BusTopology = new BusTopologyElement(ns + "busTopology");
            document = new XDocument(new XDeclaration("1.0", "utf-8", string.Empty),
                BusTopology.Element);
        }

        /// <summary>
        /// Wraps an already parsed document. A null document throws ArgumentNullException before
        /// the root is wrapped.
        /// </summary>
        private BusTopologyDocument(XDocument document)
        {
            this.document = document ?? throw new ArgumentNullException(nameof(document));
            BusTopology = new BusTopologyElement(document.Root);
        }

        void IMachineConfigFile.WriteTo(Stream stream)
        {
            this.Save(stream);
        }

        public static XNamespace DefaultNamespace =>
            "http://www.robotics.example/SafeMaDaBusTopology/V1";

        public BusTopologyElement BusTopology { get; }

        /// <summary>
        /// Malformed XML surfaces here as the XmlException thrown by XDocument.Parse. Load behaves
        /// the same way for its sources.
        /// </summary>
        public static BusTopologyDocument Parse(string xml) =>
            new BusTopologyDocument(XDocument.Parse(xml));

        public static BusTopologyDocument Load(Stream stream) =>
            new BusTopologyDocument(XDocument.Load(stream));

        public static BusTopologyDocument Load(TextReader reader) =>
            new BusTopologyDocument(XDocument.Load(reader));

        public static BusTopologyDocument Load(XmlReader reader) =>
            new BusTopologyDocument(XDocument.Load(reader));

        public void Save(Stream stream)
        {
            // Runs before each write, so the attributes reflect the root's current namespace.
            // SetAttributeValue replaces existing values, so repeated saves do not duplicate them.
            if (includeAdditionalNamespaces == true)
                this.SetAllNamespaces();
            document.Save(stream);
        }

        public void Save(TextWriter textWriter)
        {
            if (includeAdditionalNamespaces == true)
                this.SetAllNamespaces();
            document.Save(textWriter);
        }

        public void Save(XmlWriter xmlWriter)
        {
            if (includeAdditionalNamespaces == true)
                this.SetAllNamespaces();
            document.Save(xmlWriter);
        }

        /// <summary>
        /// Because this calls Save, converting a built document to a string also adds the namespace
        /// attributes to the root.
        /// </summary>
        public override string ToString()
        {
            using (var textWriter = new Utf8StringWriter())
            {
                this.Save(textWriter);
                return textWriter.ToString();
            }
        }

        /// <summary>
        /// Writes three attributes onto the root element: xmlns, set to the root's own namespace;
        /// an xsi prefix declaration for the XML Schema instance namespace; and xsi:schemaLocation,
        /// set to a relative path to the schema file.
        /// </summary>
        private void SetAllNamespaces()
        {
            var xmlnsXsi = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");
            var xmlnsXsiSchemaLocation =
                XNamespace.Get("../../../System/Common/Schemes/SafeMaDaBusTopology.xsd");
            this.BusTopology.Element.SetAttributeValue("xmlns", this.BusTopology.Element.Name.Namespace);
            this.BusTopology.Element.SetAttributeValue(XNamespace.Xmlns + "xsi", xmlnsXsi);
            this.BusTopology.Element.SetAttributeValue(xmlnsXsi + "schemaLocation", xmlnsXsiSchemaLocation);
        }
    }
}
