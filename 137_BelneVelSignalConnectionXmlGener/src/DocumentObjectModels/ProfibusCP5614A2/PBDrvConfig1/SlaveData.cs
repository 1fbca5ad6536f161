/*
 * Writes a SlaveData element listing the byte swaps defined on the communication DTM's own
 * signals. Each Slave, by contrast, takes its swaps from its device DTM.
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
    internal class SlaveData : IXmlSerializable
    {
        #region .ctors

        internal SlaveData(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            // Only signals whose SwappedBytes exceeds 1 produce a Swap; if there are none, the
            // list is empty and SlaveData has no children.
            Swaps = Swap.Create(context, communicationDtm);

        }
        #endregion .ctors

        #region private members

        internal List<Swap> Swaps { get; set; }

        #endregion private members

        #region IXmlSerializable interface implementation

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SlaveData");
            if (Swaps != null)
            {
                // Swaps are written in the order the context returned the signals.
                foreach (Swap swap in Swaps)
                {
                    swap.WriteXml(writer);
                }
            }
            writer.WriteEndElement();
        }

        #endregion IXmlSerializable interface implementation
    }
}
