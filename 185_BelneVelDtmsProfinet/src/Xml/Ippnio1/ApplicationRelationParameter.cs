/*
 * Holds one record addressed by slot, subslot and index, and writes it as an ARPara element with
 * the data in a Para child.
 */
using System.Xml;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public class ApplicationRelationParameter : IXmlWritable
    {
        public byte[] Data { get; set; }

        public ushort Index { get; set; }

        public ushort SlotNumber { get; set; }

        public ushort SubSlotNumber { get; set; }

        /// <summary>
        /// Writes the specified XML structure.
        /// </summary>
        /// <param name="writer">XmlWriter.</param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"ARPara");

            SerializerHelper.WriteAttribute(writer, @"SlNr", this.SlotNumber);
            SerializerHelper.WriteAttribute(writer, @"SSlNr", this.SubSlotNumber);
            SerializerHelper.WriteAttribute(writer, @"Idx", this.Index);
            // ParaLen comes from Data.Length, so Data must be set; a 4-byte record gives ParaLen
            // 4, and the same bytes follow in Para.
            SerializerHelper.WriteAttribute(writer, @"ParaLen", this.Data.Length);

            SerializerHelper.WriteElementBinHex(writer, @"Para", this.Data);

            writer.WriteEndElement();
        }
    }
}
