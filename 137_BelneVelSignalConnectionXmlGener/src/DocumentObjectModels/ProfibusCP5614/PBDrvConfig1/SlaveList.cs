/*
 * Gathers one Slave per child DTM of the communication DTM and writes them inside a SlaveList
 * element; MasterInstance owns it and writes it after MasterConfiguration.
 */
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614.PBDrvConfig1
{
    internal class SlaveList : IXmlSerializable
    {
        #region Constructor

        internal SlaveList(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            // Slave.Create fixes the list once at construction; child DTMs added later are not
            // included.
            Slaves = Slave.Create(context, communicationDtm);
        }
        #endregion

        #region Externals

        [XmlElement("Slave")]
        internal List<Slave> Slaves { get; set; }
        #endregion

        #region IXmlSerializable members

        public XmlSchema GetSchema() { return null; }
       
        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SlaveList");

            #region Elements

            // Slaves are written in the order DtmChildren enumerated them; no children gives an
            // empty SlaveList element.
            if (Slaves != null)
            {
                foreach (var slave in Slaves)
                    slave.WriteXml(writer);
            }
            #endregion

            writer.WriteEndElement();
        }
        #endregion
    }
}
