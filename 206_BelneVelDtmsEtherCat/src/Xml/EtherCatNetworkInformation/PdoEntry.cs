/*
 * Describes one PDO entry and writes it as an Entry element: the index through the
 * EtherCAT-specific writer, an optional sub-index, the bit length as BitLen, the name, and an
 * optional DataType child.
 */
using BelneVel.Dtms.Common;
using System.Diagnostics;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    [DebuggerDisplay("Name={Name}, DataType={DataType}, BitLength= {BitLength}")]
    internal class PdoEntry : IXmlWritable
    {
        #region Properties

        public ushort Index { get; set; }

        public byte SubIndex { get; set; }

        public bool SubIndexSpecified { get; set; }

        public ushort BitLength { get; set; }

        public string Name { get; set; }

        public PdoDataType DataType { get; set; }

        public bool DataTypeSpecified { get; set; }

        #endregion Properties

        #region IXmlWritable

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Entry");
            EtherCatSerializerHelper.WriteEtherCatElement(writer, "Index", Index);
            // SubIndex and DataType each depend only on their Specified flag; when
            // DataTypeSpecified is set, DataType must be non-null or the call fails.
            if (SubIndexSpecified)
            {
                SerializerHelper.WriteElement(writer, "SubIndex", SubIndex);
            }

            SerializerHelper.WriteElement(writer, "BitLen", BitLength);
            SerializerHelper.WriteElement(writer, "Name", Name);
            if (DataTypeSpecified)
            {
                DataType.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        #endregion IXmlWritable
    }
}
