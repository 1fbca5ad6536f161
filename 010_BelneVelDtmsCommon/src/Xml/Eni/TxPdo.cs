/*
 * Gives the PdoBase content the element name TxPdo. Reading expects a TxPdo element before PdoBase
 * parses it, and writing wraps PdoBase's attributes and children in TxPdo tags.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Eni
{
    public class TxPdo : PdoBase
    {
        #region IXmlSerializable Members
        /// <remarks/>
        public override void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "TxPdo");
            base.ReadXml(reader);
        }

        /// <remarks/>
        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            // Opened here so that PdoBase can still add its attributes.
            writer.WriteStartElement("TxPdo");
            base.WriteXml(writer); // print my own content.
            writer.WriteEndElement();
        }
        #endregion
    }
}
