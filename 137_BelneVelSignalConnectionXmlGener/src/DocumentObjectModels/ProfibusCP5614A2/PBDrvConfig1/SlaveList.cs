/*
 * Writes a SlaveList element with one Slave child per child DTM of the communication DTM.
 * Slave.Create builds the list once in the constructor, and it is written in that order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614A2.PBDrvConfig1
{
    internal class SlaveList : IXmlSerializable
    {
        #region .ctors

        internal SlaveList(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            // Construction fails if any child's DeviceSettings lookup or the master gateway cast
            // fails, because every Slave is built here.
            Slaves = Slave.Create(context, communicationDtm);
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
            writer.WriteStartElement("SlaveList");
            // An empty list writes an empty SlaveList element.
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
