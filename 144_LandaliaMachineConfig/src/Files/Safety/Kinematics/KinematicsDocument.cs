using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    /// <summary>
    /// Owns the XDocument whose root Kinematic wraps. Edits made through Kinematic change what Save
    /// writes.
    /// </summary>
    public class KinematicsDocument : IMachineConfigFile
    {
        private readonly bool? includeAdditionalNamespaces;

        private readonly XDocument document;

        public KinematicsDocument()
            : this(DefaultNamespace, true)
        {
        }

        /// <summary>
        /// ns sets only the root element's name.
        /// </summary>
        public KinematicsDocument(XNamespace ns, bool includeAdditionalNamespaces)
        {
            // Only the public constructors set this flag. Documents from Parse or Load leave it
            // null, so saving them never adds the namespace attributes.
            this.includeAdditionalNamespaces = includeAdditionalNamespaces;
            Kinematic = new KinematicsElement(ns + "kinematics");
            // The root is parentless here, so XDocument adopts it instead of copying it, and
            // Kinematic stays attached to the saved tree.
            document = new XDocument(new XDeclaration("1.0", "utf-8", string.Empty), Kinematic.Element);
        }

        private KinematicsDocument(XDocument document)
        {
            // document.Root is read next, so a null argument is rejected first.
            this.document = document ?? throw new ArgumentNullException(nameof(document));
            Kinematic = new KinematicsElement(document.Root);
        }

        void IMachineConfigFile.WriteTo(Stream stream)
        {
            Save(stream);
        }

        public static XNamespace DefaultNamespace =>
            "http://www.landalia.com/SafeMaDaKinematicsType/V1";

        public KinematicsElement Kinematic { get; }

        public static KinematicsDocument Parse(string xml)
        {
            return new KinematicsDocument(XDocument.Parse(xml));
        }

        /// <summary>
        /// Loads a Kinematic document from a stream.
        /// </summary>
        /// <param name="stream">
        /// The stream containing the XML data.
        /// </param>
        /// <returns>
        /// The <see cref="KinematicsDocument"/>.
        /// </returns>
        /// <remarks>
        /// The stream will not be closed.
        /// </remarks>
        public static KinematicsDocument Load(Stream stream)
        {
            return new KinematicsDocument(XDocument.Load(stream));
        }

        /// <summary>
        /// Loads a Kinematic document from a <see cref="TextReader"/>.
        /// </summary>
        /// <param name="reader">
        /// The <see cref="TextReader"/> containing the XML data.
        /// </param>
        /// <returns>
        /// The <see cref="KinematicsDocument"/>.
        /// </returns>
        public static KinematicsDocument Load(TextReader reader)
        {
            return new KinematicsDocument(XDocument.Load(reader));
        }

        /// <summary>
        /// Loads a Kinematic document from an <see cref="XmlReader"/>.
        /// </summary>
        /// <param name="reader">
        /// The <see cref="XmlReader"/> containing the XML data.
        /// </param>
        /// <returns>
        /// The <see cref="KinematicsDocument"/>.
        /// </returns>
        public static KinematicsDocument Load(XmlReader reader)
        {
            return new KinematicsDocument(XDocument.Load(reader));
        }

        /// <summary>
        /// Saves the Kinematic document to a stream.
        /// </summary>
        /// <param name="stream">
        /// The stream to save to.
        /// </param>
        /// <remarks>
        /// The stream will not be closed.
        /// </remarks>
        public void Save(Stream stream)
        {
            // The namespace attributes are written onto the live root before each save. Saving
            // therefore also changes the in-memory document.
            if (includeAdditionalNamespaces != null &&
                includeAdditionalNamespaces.Value)
            {
                SetAllNamespaces();
            }

            document.Save(stream);
        }

        /// <summary>
        /// Saves the Kinematic document to a <see cref="TextWriter"/>.
        /// </summary>
        /// <param name="textWriter">
        /// The <see cref="TextWriter"/> to save to.
        /// </param>
        public void Save(TextWriter textWriter)
        {
            if (includeAdditionalNamespaces != null &&
                includeAdditionalNamespaces.Value)
            {
                SetAllNamespaces();
            }

            document.Save(textWriter);
        }

        /// <summary>
        /// Saves the Kinematic document to a <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="xmlWriter">
        /// The <see cref="XmlWriter"/> to save to.
        /// </param>
        public void Save(XmlWriter xmlWriter)
        {
            if (includeAdditionalNamespaces != null &&
                includeAdditionalNamespaces.Value)
            {
                SetAllNamespaces();
            }

            document.Save(xmlWriter);
        }

        /// <summary>
        /// This goes through Save, so calling ToString on a new document also sets the namespace
        /// attributes on the root.
        /// </summary>
        public override string ToString()
        {
            using (var stringWriter = new Utf8StringWriter())
            {
                Save(stringWriter);
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// SetAttributeValue replaces existing attributes, so repeated saves never duplicate xmlns,
        /// xsi or schemaLocation.
        /// </summary>
        private void SetAllNamespaces()
        {
            var xsiNs = "http://www.w3.org/2001/XMLSchema-instance";
            XNamespace xsi = XNamespace.Get(xsiNs);

            const string SchemaLocation = "../../../System/Common/Schemes/SafeMaDaKinematicsType.xsd";
            XNamespace schemaLocation = XNamespace.Get(SchemaLocation);

            // Writes the default namespace explicitly as an xmlns attribute carrying the root's
            // own namespace.
            Kinematic.Element.SetAttributeValue("xmlns", Kinematic.Element.Name.Namespace);
            Kinematic.Element.SetAttributeValue(XNamespace.Xmlns + "xsi", xsi);
            // The relative schema path is written as given and is not resolved against any
            // location.
            Kinematic.Element.SetAttributeValue(xsi + "schemaLocation", schemaLocation);
        }
    }
}
