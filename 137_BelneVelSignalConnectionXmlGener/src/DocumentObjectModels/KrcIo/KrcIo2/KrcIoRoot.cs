/*
 * Models the root "Application" element of a KRC I/O configuration document. Initialize must run
 * before WriteXml: it runs the base initialization first, because Mapping and Options are built
 * from the ProcessData it exposes, and then sets the version data. WriteXml writes the element
 * with a schema location, followed by Version, ProcessData, Mapping and Options in a fixed order.
 */
namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo2
{
    using System;
    using Version = BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Version;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications;

    internal class KrcIoRoot : AApplication, IXmlSerializable
    {
        #region Constructors and Destructors

        public KrcIoRoot() { }

        #endregion

        #region Public Properties

        public Version Version { get; set; }

        #endregion

        #region Properties

        public string LandaliaVersion { get; set; }
        public KrcIo1.Mapping Mapping { get; set; }
        public KrcIo1.Options Options { get; set; }

        protected override bool MaskSegments
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns "KrcIoAdapter", the same provider name that the KrcIo1 factories compare against
        /// when they pick connections.
        /// </summary>
        protected override string SignalProviderSystemName
        {
            get
            {
                return "KrcIoAdapter";
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Returns the XML schema needed for this DOM.
        /// </summary>
        /// <returns>
        /// The XML schema as XmlSchema instance or null if no schema is needed.
        /// </returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public override void Initialize(IXmlGenerationContext context, object target)
        {
            // The base call has to come first; Mapping and Options below read this.ProcessData.
            base.Initialize(context, target);

            this.LandaliaVersion = "1.0.1";
            this.Version = new Version(string.Empty, string.Empty, 100);
            this.Mapping = new KrcIo1.Mapping(context, this.ProcessData);
            this.Options = new KrcIo1.Options(context, this.ProcessData);
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Application");
            writer.WriteAttributeString("landaliaVersion", this.LandaliaVersion);
            // This overload takes a prefix and a namespace URI, so XmlWriter also declares
            // xmlns:xsi on the Application element.
            writer.WriteAttributeString(
                "xsi",
                "noNamespaceSchemaLocation",
                "http://www.w3.org/2001/XMLSchema-instance",
                @"/Roboter/Config/System/Common/Schemes/KRC_IO.xsd");

            // Children follow the fixed order Version, ProcessData, Mapping, Options; each member
            // must have been set by Initialize.
            this.Version.WriteXml(writer);
            this.ProcessData.WriteXml(writer);
            this.Mapping.WriteXml(writer);
            this.Options.WriteXml(writer);

            writer.WriteEndElement();
        }

        #endregion
    }
}
