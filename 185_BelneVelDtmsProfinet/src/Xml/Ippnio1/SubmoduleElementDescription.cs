/*
 * Writes one SMElDes element whose five attributes carry a submodule element's interpretation,
 * direction, length, substitution mode and offset, with the enum values converted by
 * EnumHelper.ToXmlString.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public class SubmoduleElementDescription : IXmlWritable
    {
        /// <summary>
        /// The element has no children; attributes go out in the order Intpret, Descr, Len,
        /// SubsMod, Offst, so Direction ends up under Descr.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SMElDes");

            SerializerHelper.WriteAttribute(writer, "Intpret", EnumHelper.ToXmlString(Interpretation));
            SerializerHelper.WriteAttribute(writer, "Descr", EnumHelper.ToXmlString(Direction));
            SerializerHelper.WriteAttribute(writer, "Len", Length);
            SerializerHelper.WriteAttribute(writer, "SubsMod", EnumHelper.ToXmlString(ModeForSubstitutionValue));
            SerializerHelper.WriteAttribute(writer, "Offst", Offset);

            writer.WriteEndElement();
        }

        public DataDescription Direction { get; set; }
        public Interpretation Interpretation { get; set; }
        public ushort Length { get; set; }
        public Substitutionmode ModeForSubstitutionValue { get; set; }
        public ushort Offset { get; set; }
    }
}
