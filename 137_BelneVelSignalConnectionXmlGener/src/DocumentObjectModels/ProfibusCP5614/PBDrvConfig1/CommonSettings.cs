/*
 * Builds the CommonSettings element of the PROFIBUS driver file from the communication DTM,
 * holding only the LDB file name; PBDrvConfigRoot constructs it and writes it between Version and
 * DriverInstances.
 */
using Syritia.Fdt.Container;
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614.PBDrvConfig1
{
    internal class CommonSettings : IXmlSerializable
    {
        #region Constructor

        internal CommonSettings(IDtmProxy communicationDtm)
        {
            // GetLdbFileName yields an empty string when the DTM has no value, so LdbFile is never
            // null here and the LDBFile attribute is always written, possibly empty.
            LdbFile = communicationDtm.GetLdbFileName();
        }
        #endregion

        #region Externals

        [XmlAttribute(DataType = "string")]
        internal string LdbFile { get; set; }
        #endregion

        #region IXmlSerializable members

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("CommonSettings");

            #region Attributes

            writer.WriteStartAttribute("LDBFile");
            writer.WriteValue(LdbFile);
            writer.WriteEndAttribute();
            #endregion

            writer.WriteEndElement();
        }
        #endregion
    }
}
