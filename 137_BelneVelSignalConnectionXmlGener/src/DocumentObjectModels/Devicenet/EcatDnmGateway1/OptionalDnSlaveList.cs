/*
 * Writes an OptionalDNSlaveList element with one Slave child for each device setting of the master
 * gateway DTM whose IsActive flag is false. The list is collected once in the constructor and
 * written in collection order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Devicenet.EcatDnmGateway1
{
    internal class OptionalDnSlaveList : IXmlSerializable
    {
        #region .ctors

        internal OptionalDnSlaveList(IXmlGenerationContext context, IDtmProxy dtmProxy)
        {
            // The list is built once here, so later changes to the DTM's device settings do not
            // show up when WriteXml runs.
            Slaves = Slave.CreateIsActive(context, dtmProxy);
        }

        #endregion .ctors

        #region private members

        internal List<Slave> Slaves { get; set; }

        #endregion private members

        #region IXmlSerializable interface implementation

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("OptionalDNSlaveList");
            // With no inactive devices the list is empty and the element is written with no
            // children.
            if (Slaves != null)
            {
                foreach (Slave slave in Slaves)
                {
                    slave.WriteXml(writer);
                }
            }
            writer.WriteEndElement();
        }

        #endregion IXmlSerializable interface implementation
    }
}
