/*
 * Writes one submodule as an SMDes element: the subslot number and submodule ID as attributes,
 * then its properties, then its element descriptions with an ElCnt count.
 */
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Ippnio1;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio2
{
    public class Submodule : ISubmodule
    {
        public void WriteXml(XmlWriter writer)
        {
            // The attributes come before Properties.WriteXml because XmlWriter refuses attributes
            // after child content. Properties and ElementDescriptions must be set, since both are
            // used without null checks.
            writer.WriteStartElement("SMDes");
            SerializerHelper.WriteAttribute(writer, "SSlNr", SubslotNumber);
            SerializerHelper.WriteAttribute(writer, "SMID", SubmoduleId);
            Properties.WriteXml(writer);
            IppnioHelper.WriteArray(writer, "SMElDess", ElementDescriptions, "ElCnt");
            writer.WriteEndElement();
        }

        [PublicAPI]
        [NotNull]
        public SubmoduleElementDescription[] ElementDescriptions { get; set; }

        [NotNull]
        public SubmoduleProperties Properties { get; set; }
        [PublicAPI]
        public uint SubmoduleId { get; set; }
        [PublicAPI]
        public ushort SubslotNumber { get; set; }
    }
}
