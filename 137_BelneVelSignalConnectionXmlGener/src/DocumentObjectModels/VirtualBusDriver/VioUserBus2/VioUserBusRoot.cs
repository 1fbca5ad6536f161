/*
 * Writes the VIO bus process image with a Version block ahead of the bus size. Unlike the
 * VioUserBus1 variant, Initialize does not scan connections. The size is the context's virtual I/O
 * driver length plus its additional offset, and the version has an empty label, empty info and
 * schema version 100. WriteXml dereferences both fields, so Initialize must run first.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.VirtualBusDriver.VioUserBus1;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.VirtualBusDriver.VioUserBus2
{
    internal class VioUserBusRoot : IConfigurationDom, IXmlSerializable
    {
        private Version version;
        private VioBus bus;

        public void Initialize(IXmlGenerationContext context, object target)
        {
            if (context == null) throw new ArgumentNullException("context");

            this.version = new Version(string.Empty, string.Empty, 100);
            this.bus = new VioBus
            {
                Size = context.VirtualIoDriverLength + context.VirtualIoDriverAdditionalOffset
            };
        }

        #region Methods implementation IXmlSerializable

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
            writer.WriteStartElement("ProcessImage");
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance",
                "/Roboter/Config/System/Common/Schemes/VIOBus.xsd");
            this.version.WriteXml(writer);
            this.bus.WriteXml(writer);
            writer.WriteEndElement();
        }

        #endregion Methods implementation IXmlSerializable
    }
}
