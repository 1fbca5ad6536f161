/*
 * Reads seven slave-side options from the communication DTM at construction and writes them as
 * attributes of a SlaveSettings element. Flags are true only when the DTM holds the exact string
 * "True"; numeric options fall back to 0 when the DTM has no value. SlaveConfiguration owns this
 * object.
 */
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614.PBDrvConfig1
{
    internal class SlaveSettings : IXmlSerializable
    {
        #region Constructor

        internal SlaveSettings(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            // SlaveStateTimeout goes through int.Parse and SlaveModulAddress through uint.Parse; a
            // non-numeric value throws here, and a negative module address fails uint parsing
            // while a negative timeout is accepted.
            SlaveUsed = communicationDtm.GetSlaveUsed();
            SlaveStateTimeout = communicationDtm.GetSlaveStateTimeout();
            SlaveModulAddress = communicationDtm.GetSlaveModulAddress();
            // SlaveIoDataWidth is read like the other flags: only the exact string True gives
            // true.
            SlaveIoDataWidth = communicationDtm.GetSlaveIoDataWidth();
            SlaveErrorAction = communicationDtm.GetSlaveErrorAction();
            SlaveDataConsistence = communicationDtm.GetSlaveDataConsistence();
            CheckConfigurationData = communicationDtm.GetCheckConfigurationData();
        }
        #endregion

        #region Externals

        [XmlAttribute(DataType = "boolean")]
        internal bool CheckConfigurationData { get; set; }

        [XmlAttribute(DataType = "boolean")]
        internal bool SlaveDataConsistence { get; set; }

        [XmlAttribute(DataType = "boolean")]
        internal bool SlaveErrorAction { get; set; }

        [XmlAttribute(DataType = "boolean")]
        internal bool SlaveIoDataWidth { get; set; }

        [XmlAttribute(DataType = "unsignedInt")]
        internal uint SlaveModulAddress { get; set; }

        [XmlAttribute(DataType = "int")]
        internal int SlaveStateTimeout { get; set; }

        [XmlAttribute(DataType = "boolean")]
        internal bool SlaveUsed { get; set; }
        #endregion

        #region IXmlSerializable members

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SlaveSettings");

            #region Attributes

            // The written order is SlaveUsed, SlaveStateTimeout, SlaveModulAddress,
            // SlaveIODataWidth, SlaveErrorAction, SlaveDataConsistence, CheckConfigurationData; it
            // differs from the property order, and the output follows these calls.
            writer.WriteStartAttribute("SlaveUsed");
            // Bools are written as lowercase true or false and numbers in invariant form.
            writer.WriteValue(SlaveUsed);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("SlaveStateTimeout");
            writer.WriteValue(SlaveStateTimeout);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("SlaveModulAddress");
            writer.WriteValue(SlaveModulAddress);
            writer.WriteEndAttribute();

            // The attribute is spelled SlaveIODataWidth with a capital IO, though the property and
            // the DTM key use SlaveIoDataWidth.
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
            #endregion

            writer.WriteEndElement();
        }
        #endregion
    }
}
