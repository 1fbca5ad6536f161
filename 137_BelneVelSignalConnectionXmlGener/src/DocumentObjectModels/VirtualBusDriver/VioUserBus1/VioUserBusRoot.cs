/*
 * Computes the size of the VIO user bus from the connections and writes it as a process image
 * document. Initialize finds the highest end bit among connections from the MP application bank
 * into the VIO-USER-BUS fieldbus bank, rounds it up to a whole byte and stores the byte count in
 * Bus. WriteXml dereferences Bus, so Initialize must run first.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.VirtualBusDriver.VioUserBus1
{
    internal class VioUserBusRoot : IConfigurationDom, IXmlSerializable
    {
        public VioBus Bus { get; set; }

        public void Initialize(IXmlGenerationContext context, object target)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));

            // Extract 8 Bit Size of VIO-USER-BUS
            var overallBits = (long)0;
            foreach (var connection in context.Connections)
            {
                // RI <--- VioUserBus <--- MP
                if (connection.Fieldbus.MemoryBank.Name == "VIO-USER-BUS"
                    && connection.Application.MemoryBank.Name == "MP")
                {
                    // The end bit of this connection on the bus is its fieldbus offset plus the
                    // bit width of its original signals.
                    long index = (uint) connection.Fieldbus.Offset +
                                 context.SignalConnectionService.GetBitWidth(connection.Fieldbus.OriginalSignals);
                    overallBits = (index > overallBits) ? index : overallBits;
                }
            }

            // Make overallBits align to byte-size
            overallBits += overallBits % 8 == 0 ? 0 : (8 - overallBits % 8);
            
            this.Bus = new VioBus
            {
                Size = Convert.ToUInt32(overallBits >> 3)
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
            Bus.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion Methods implementation IXmlSerializable
    }
}
