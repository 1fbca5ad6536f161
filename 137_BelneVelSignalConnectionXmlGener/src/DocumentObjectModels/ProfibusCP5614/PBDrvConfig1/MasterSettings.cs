/*
 * Reads four master options from the communication DTM once, at construction, and writes them as
 * attributes of a MasterSettings element. Later DTM changes are not seen unless a new object is
 * built.
 */
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614.PBDrvConfig1
{
    internal class MasterSettings : IXmlSerializable
    {
        #region Constructor

        internal MasterSettings(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            // WatchdogTime is 0 when the DTM has no value, and a value that is not an integer
            // makes int.Parse throw, aborting construction. The three flags are true only when the
            // stored string equals "True" exactly, so a missing value or any other spelling gives
            // false.
            WatchdogTime = communicationDtm.GetWatchdogTime();
            WaitForSlaves = communicationDtm.GetWaitForSlaves();
            OnErrorClearOut = communicationDtm.GetOnErrorClearOut();
            MasterUsed = communicationDtm.GetMasterUsed();
        }
        #endregion

        #region Externals

        [XmlAttribute(DataType = "boolean")]
        internal bool MasterUsed { get; set; }

        [XmlAttribute(DataType = "boolean")]
        internal bool OnErrorClearOut { get; set; }

        [XmlAttribute(DataType = "boolean")]
        internal bool WaitForSlaves { get; set; }

        [XmlAttribute(DataType = "int")]
        internal int WatchdogTime { get; set; }
        #endregion

        #region IXmlSerializable members

        public XmlSchema GetSchema() { return null; }
    
        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("MasterSettings");

            #region Attributes

            // WriteValue renders the int in invariant form and each bool as lowercase true or
            // false, whatever the spelling stored in the DTM.
            writer.WriteStartAttribute("WatchdogTime");
            writer.WriteValue(WatchdogTime);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("WaitForSlaves");
            writer.WriteValue(WaitForSlaves);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("OnErrorClearOut");
            writer.WriteValue(OnErrorClearOut);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("MasterUsed");
            writer.WriteValue(MasterUsed);
            writer.WriteEndAttribute();
            #endregion

            writer.WriteEndElement();
        }
        #endregion
    }
}
