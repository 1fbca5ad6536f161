/*
 * Wraps the slave entries that Slave.CreateContinueWithWarning produces for a DTM in a
 * ContinueWithWarningDNSlaveList element, writing each slave's own XML in list order. Reading XML
 * is not supported.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Devicenet.EcatDnmGateway1
{
    internal class ContinueWithWarningDnSlaveList : IXmlSerializable
    {
        internal ContinueWithWarningDnSlaveList(IXmlGenerationContext context, IDtmProxy dtmProxy)
        {
            this.Slaves = Slave.CreateContinueWithWarning(context, dtmProxy);
        }

        internal List<Slave> Slaves { get; set; }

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
            writer.WriteStartElement("ContinueWithWarningDNSlaveList");
            // The element is written even when Slaves is null or empty, and is then left with no
            // children.
            if (this.Slaves != null)
            {
                foreach (var slave in this.Slaves)
                {
                    slave.WriteXml(writer);
                }
            }

            writer.WriteEndElement();
        }
    }
}
