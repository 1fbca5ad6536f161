/*
 * Gives the PdoBase content the element name RxPdo. Reading expects an RxPdo element before
 * PdoBase parses it, and writing wraps PdoBase's attributes and children in RxPdo tags.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Eni
{
    public class RxPdo : PdoBase
    {
        #region IXmlSerializable Members
        /// <remarks/>
        public override void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "RxPdo");
            base.ReadXml(reader);
        }

        /// <remarks/>
        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            // Opened here so that PdoBase can still add its attributes.
            writer.WriteStartElement("RxPdo");
            base.WriteXml(writer); // print my own content.
            writer.WriteEndElement();
        }
        #endregion
    }
}
