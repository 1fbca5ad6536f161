/*
 * Reads four master parameters from the communication DTM once, at construction, and writes them
 * as attributes of a MasterSettings element. The booleans come from the exact-text "True" check in
 * Extensions, and XmlWriter writes them back in XML form, so a stored "True" appears as "true" and
 * anything else as "false".
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614A2.PBDrvConfig1
{
    internal class MasterSettings : IXmlSerializable
    {
        #region .ctors

        internal MasterSettings(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            // A missing WatchdogTime yields 0. Non-numeric text throws FormatException from
            // int.Parse and stops construction of the whole MasterInstance subtree.
            WatchdogTime = Extensions.GetWatchdogTime(communicationDtm);
            WaitForSlaves = Extensions.GetWaitForSlaves(communicationDtm);
            OnErrorClearOut = Extensions.GetOnErrorClearOut(communicationDtm);
            MasterUsed = Extensions.GetMasterUsed(communicationDtm);
        }

        #endregion .ctors

        #region private members

        internal bool MasterUsed { get; set; }

        internal bool OnErrorClearOut { get; set; }

        internal bool WaitForSlaves { get; set; }

        internal int WatchdogTime { get; set; }        

        #endregion private members

        #region IXmlSerializable interface implementation

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("MasterSettings");
            writer.WriteStartAttribute("WatchdogTime");
            // WriteValue(int) writes plain decimal digits with no grouping, so 1000 becomes
            // "1000".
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
            writer.WriteEndElement();
        }

        #endregion IXmlSerializable interface implementation
    }
}
