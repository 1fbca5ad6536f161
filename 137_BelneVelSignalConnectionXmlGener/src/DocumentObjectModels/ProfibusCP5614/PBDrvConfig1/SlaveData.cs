/*
 * Lists byte-swap entries as Swap children of a SlaveData element, taken from the signals the
 * context holds for the DTM given at construction.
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
    internal class SlaveData : IXmlSerializable
    {
        #region Constructor

        internal SlaveData(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            // SlaveInstance passes the communication DTM here, so these swaps describe its own
            // signals, while each Slave builds its swaps from its device DTM.
            Swaps = Swap.Create(context, communicationDtm);
        }
        #endregion

        #region Externals

        [XmlElement("Swap")]
        internal List<Swap> Swaps { get; set; }
        #endregion

        #region IXmlSerializable members

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SlaveData");

            #region Elements

            // An empty list, which Swap.Create returns when no signal swaps more than one byte,
            // produces an empty SlaveData element.
            if (Swaps != null)
            {
                foreach (var swap in Swaps)
                    swap.WriteXml(writer);
            }

            #endregion

            writer.WriteEndElement();
        }
        #endregion
    }
}
