/*
 * Builds and writes the transfer application XML document. Initialize must run before WriteXml. It
 * sets the format version attribute, a Version block with an empty label and schema version 100,
 * the cycle properties and the merged mappings, and then Validate rejects configurations above the
 * size limits. WriteXml emits an Application root with a schema-location attribute, followed by
 * Version, Properties and each Mapping in list order.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Syritia.Components;
using Syritia.SignalConnection;

using BelneVel.SignalConnection.Common;

using FileVersion = BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Version;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.TransferIo.TransferAppIo1
{
    internal class TransferAppIoRoot : IConfigurationDom, IXmlSerializable
    {
        public string LandaliaVersion { get; set; }

        public FileVersion Version { get; set; }

        public Properties Properties { get; set; }

        public List<Mapping> Mappings { get; set; }

        public void Initialize(IXmlGenerationContext context, object target)
        {
            this.LandaliaVersion = "1";
            this.Version = new FileVersion(string.Empty, "LANDALIA V8.3", 100);
            this.Properties = new Properties(context);
            this.Mappings = Mapping.CreateMappings(context);
            // Validation runs after merging, so the mapping limit counts distinct source ranges,
            // not connections.
            Validate(context, this);
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new System.NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Application");

            writer.WriteAttributeString("landaliaVersion", this.LandaliaVersion);
            // Binds the attribute to the XML Schema instance namespace under the xsi prefix and
            // points it at the schema file path in no-namespace form.
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance",
                "/Roboter/Config/System/Common/Schemes/TransferApp_IO.xsd");

            this.Version.WriteXml(writer);
            this.Properties.WriteXml(writer);
            if (this.Mappings != null)
            {
                foreach (var mapping in this.Mappings)
                {
                    mapping.WriteXml(writer);
                }
            }

            writer.WriteEndElement();
        }

        #region Validation

        /// <summary>
        /// Logs an error and throws when there are more than 512 mappings, or when the bits
        /// transferred exceed 2048, counting each mapping's length once per destination. Example: a
        /// 16-bit mapping with three destinations counts 48 bits.
        /// </summary>
        internal static void Validate(IXmlGenerationContext context, TransferAppIoRoot transferAppIoRoot)
        {
            const int maxMappingsCountV84XX = 512;
            const uint maxBitLengthV84XX = 2048;

            if (transferAppIoRoot.Mappings.Count > maxMappingsCountV84XX)
            {
                context.Log("XmlGeneration.TransferAppIOToManyTransferRelationships", MessageSeverity.Error);
                throw new XmlGenerationException("TransferApp_IO.xml");
            }

            var bitTransferCount = 0u;
            foreach (var mapping in transferAppIoRoot.Mappings)
            {
                bitTransferCount += mapping.BitLength * (uint) mapping.ToOuts.Count;
            }

            if (bitTransferCount > maxBitLengthV84XX)
            {
                context.Log("XmlGeneration.TransferAppIOToManyConnections", MessageSeverity.Error);
                throw new XmlGenerationException("TransferApp_IO.xml");
            }
        }

        #endregion Validation
    }
}
