/*
 * Gives the child elements shared in ASm the element name Sm10, for reading and writing alike.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Eni
{
    public class Sm10 : ASm
    {
        #region IXmlSerializable Members
        /// <remarks/>
        public override void ReadXml(XmlReader reader)
        {
            // ASm.ReadXml makes no name check, so the expected name Sm10 is handed to
            // SerializerHelper.Expect first.
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Sm10");
            base.ReadXml(reader);
        }

        /// <remarks/>
        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Sm10");
            base.WriteXml(writer); // print my own content.
            writer.WriteEndElement();
        }
        #endregion
    }
}
