/*
 * Root of the KRC I/O document. Initialize builds Mapping and Options from the context and the
 * inherited ProcessData. WriteXml then emits an Application element with a schema-location
 * attribute and a landaliaVersion attribute, followed by the ProcessData, Mapping and Options
 * sections in that order. WriteXml depends on Initialize having run, because Mapping, Options and
 * LandaliaVersion are assigned only there.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo1
{
    /// <summary>
    /// This class implements the KRC I/O application root.
    /// </summary>
    internal class KrcIoRoot : AApplication, IXmlSerializable
    {
        #region Public Methods and Operators

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Application");

            // Binds the xsi prefix to the XML Schema instance namespace and points
            // noNamespaceSchemaLocation at the KRC_IO schema path.
            writer.WriteAttributeString(
                "xsi", 
                "noNamespaceSchemaLocation", 
                "http://www.w3.org/2001/XMLSchema-instance", 
                "/Roboter/Config/System/Common/Schemes/KRC_IO.xsd");

            writer.WriteStartAttribute("landaliaVersion");
            writer.WriteValue(LandaliaVersion);
            writer.WriteEndAttribute();

            // The child order is fixed: ProcessData, then Mapping, then Options.
            ProcessData.WriteXml(writer);
            Mapping.WriteXml(writer);
            Options.WriteXml(writer);

            writer.WriteEndElement();
        }

        internal string LandaliaVersion { get; private set; }

        internal Mapping Mapping { get; private set; }

        internal Options Options { get; private set; }

        #endregion

        protected override bool MaskSegments
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The same provider name that IoLink and NrOfInOut filter on.
        /// </summary>
        protected override string SignalProviderSystemName
        {
            get
            {
                return "KrcIoAdapter";
            }
        }

        public override void Initialize(IXmlGenerationContext context, object target)
        {
            // Runs before the lines below, so ProcessData is handed to Mapping and Options only
            // after base initialization.
            base.Initialize(context, target);

            // Fixed value written as the landaliaVersion attribute.
            this.LandaliaVersion = "1.0.1";
            this.Mapping = new Mapping(context, ProcessData);
            this.Options = new Options(context, ProcessData);
        }
    }
}
