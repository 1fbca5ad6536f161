/*
 * Writes a CommonSettings element whose only attribute, LDBFile, carries the file name set in the
 * constructor.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614A2.PBDrvConfig1
{
    internal class CommonSettings : IXmlSerializable
    {
        #region .ctors

        internal CommonSettings(IDtmProxy communicationDtm)
        {
            // The value is the same constant for every proxy, so each document written without
            // reassigning the property carries LDBFile="master.ldb".
            LdbFile = "master.ldb";
    }
        #endregion .ctors

        #region private members

        internal string LdbFile { get; set; }

        #endregion private members

        #region IXmlSerializable interface implementation

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("CommonSettings");
            writer.WriteStartAttribute("LDBFile");
            writer.WriteValue(LdbFile);
            writer.WriteEndAttribute();
            writer.WriteEndElement();
        }

        #endregion IXmlSerializable interface implementation
    }
}
