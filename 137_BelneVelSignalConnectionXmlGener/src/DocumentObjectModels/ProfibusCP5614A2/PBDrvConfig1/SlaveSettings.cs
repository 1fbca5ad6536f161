/*
 * Reads seven slave-side parameters from the communication DTM through Extensions and writes them
 * as attributes of a SlaveSettings element. Five are booleans, true only for the exact stored text
 * "True". SlaveModulAddress and SlaveStateTimeout are parsed numbers that default to 0 when the
 * parameter is missing. The read order in the constructor differs from the write order; each value
 * is read on its own, so the two orders do not interact.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614A2.PBDrvConfig1
{
    internal class SlaveSettings : IXmlSerializable
    {
        #region .ctors

        internal SlaveSettings(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            SlaveUsed = Extensions.GetSlaveUsed(communicationDtm);
            SlaveStateTimeout = Extensions.GetSlaveStateTimeout(communicationDtm);
            // Because this is parsed as a uint, a stored negative address such as "-1" throws
            // OverflowException instead of producing a value.
            SlaveModulAddress = Extensions.GetSlaveModulAddress(communicationDtm);
            SlaveIoDataWidth = Extensions.GetSlaveIoDataWidth(communicationDtm);
            SlaveErrorAction = Extensions.GetSlaveErrorAction(communicationDtm);
            SlaveDataConsistence = Extensions.GetSlaveDataConsistence(communicationDtm);
            CheckConfigurationData = Extensions.GetCheckConfigurationData(communicationDtm);
        }

        #endregion .ctors

        #region private members

        internal bool CheckConfigurationData { get; set; }

        internal bool SlaveDataConsistence { get; set; }

        internal bool SlaveErrorAction { get; set; }

        internal bool SlaveIoDataWidth { get; set; }

        internal uint SlaveModulAddress { get; set; }

        internal int SlaveStateTimeout { get; set; }

        internal bool SlaveUsed { get; set; }

        #endregion private members

        #region IXmlSerializable interface implementation

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SlaveSettings");
            writer.WriteStartAttribute("SlaveUsed");
            // Booleans are written as XML "true" or "false", so a stored "True" for SlaveUsed
            // appears as SlaveUsed="true".
            writer.WriteValue(SlaveUsed);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("SlaveStateTimeout");
            writer.WriteValue(SlaveStateTimeout);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("SlaveModulAddress");
            // A missing address parameter is written as SlaveModulAddress="0".
            writer.WriteValue(SlaveModulAddress);
            writer.WriteEndAttribute();
            // The attribute is spelled SlaveIODataWidth, with IO in capitals, while the property
            // and the parameter name use Io. XML names are case-sensitive, so this spelling is
            // what the output carries.
            writer.WriteStartAttribute("SlaveIODataWidth");
            writer.WriteValue(SlaveIoDataWidth);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("SlaveErrorAction");
            writer.WriteValue(SlaveErrorAction);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("SlaveDataConsistence");
            writer.WriteValue(SlaveDataConsistence);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("CheckConfigurationData");
            writer.WriteValue(CheckConfigurationData);
            writer.WriteEndAttribute();
            writer.WriteEndElement();
        }

        #endregion IXmlSerializable interface implementation
    }
}
