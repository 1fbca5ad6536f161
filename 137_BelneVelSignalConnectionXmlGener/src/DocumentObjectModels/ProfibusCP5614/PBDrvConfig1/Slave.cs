/*
 * Represents one PROFIBUS slave built from one child DTM of the communication DTM. Create walks
 * DtmChildren and makes one Slave per child in enumeration order; each slave reads its number,
 * name, active flag and byte-swap entries from its own device DTM. SlaveList calls Create and
 * writes the resulting slaves in turn.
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
    internal class Slave : IXmlSerializable
    {
        #region Constructor

        private Slave(IXmlGenerationContext context, IDtmProxy deviceDtm)
        {
            // Swap entries come from the signals the context reports for this device DTM, not for
            // the communication DTM.
            Swaps = Swap.Create(context, deviceDtm);
            // A missing slave number becomes 0 and a missing name an empty string; a non-numeric
            // number makes uint.Parse throw.
            SlaveNumber = deviceDtm.GetSlaveNumber();
            SlaveName = deviceDtm.GetSlaveName();
            IsActive = deviceDtm.GetIsActive();
        }
        #endregion

        #region Externals

        [XmlAttribute(DataType = "boolean")]
        internal bool IsActive { get; set; }

        [XmlAttribute(DataType = "hexBinary")]
        internal string SlaveName { get; set; }

        [XmlAttribute(DataType = "unsignedInt")]
        internal uint SlaveNumber { get; set; }
        
        [XmlElement("Swap")]
        internal List<Swap> Swaps { get; set; }
        #endregion

        #region IXmlSerializable members

        public XmlSchema GetSchema() { return null; }
        
        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Slave");

            #region Attributes

            // The attribute names spell Slavenumber and Slavename with a lowercase n, unlike the
            // property names; the written order is number, active flag, name.
            writer.WriteStartAttribute("Slavenumber");
            writer.WriteValue(SlaveNumber);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("IsActive");
            writer.WriteValue(IsActive);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("Slavename");
            writer.WriteValue(SlaveName);
            writer.WriteEndAttribute();
            #endregion

            #region Elements

            if (Swaps != null)
            {
                foreach(var swap in Swaps)
                    swap.WriteXml(writer);
            }
            #endregion

            writer.WriteEndElement();
        }
        #endregion

        internal static List<Slave> Create(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            var slaves = new List<Slave>();

            // The foreach casts each child to IDtmProxy, so a child of another type throws
            // InvalidCastException; a DTM with no children yields an empty list.
            foreach (IDtmProxy childDtm in communicationDtm.DtmChildren)
            {
                slaves.Add(new Slave(context, childDtm));
            }

            return slaves;
        }
    }
}
