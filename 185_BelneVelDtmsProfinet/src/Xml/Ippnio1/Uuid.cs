/*
 * Holds a UUID value together with its ExCRC flag and writes them as a UUID element: the flag
 * becomes the ExCRC attribute through EnumHelper, and the text content is Value.ToString().
 * GetDefaultInstance pairs ExCRC.Excclude with a default-constructed UInt128.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.DataTypes;
using System.Xml;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public class Uuid : IXmlWritable
    {
        public static Uuid GetDefaultInstance()
        {
            return new Uuid
            {
                ExCRC = ExCRC.Excclude,
                Value = new UInt128()
            };
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("UUID");

            SerializerHelper.WriteAttribute(writer, "ExCRC", EnumHelper.ToXmlString(ExCRC));
            writer.WriteValue(Value.ToString());

            writer.WriteEndElement();
        }

        public ExCRC ExCRC { get; set; }
        public UInt128 Value { get; set; }
    }
}
