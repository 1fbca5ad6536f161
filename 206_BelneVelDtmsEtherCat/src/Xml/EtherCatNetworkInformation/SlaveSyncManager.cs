/*
 * Writes one sync manager as an Sm element numbered by the caller; for example, index 2 gives Sm2.
 * Type is converted through ToXmlString. MinSize, MaxSize, DefaultSize and Virtual appear only
 * when their Specified flag is set, while StartAddress, ControlByte and Enable are always written.
 * The assigned PDO indices follow them.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation;
    using System.Linq;
    using System.Xml;

    internal class SlaveSyncManager
    {
        public SyncManagerType Type { get; set; }
        public ushort MinSize { get; set; }
        /// <summary>
        /// Each Specified flag, not the value itself, decides whether the matching element is
        /// written, so a size of 0 is still written when its flag is true.
        /// </summary>
        public bool MinSizeSpecified { get; set; }

        public ushort MaxSize { get; set; }
        public bool MaxSizeSpecified { get; set; }

        public ushort DefaultSize { get; set; }
        public bool DefaultSizeSpecified { get; set; }

        public ushort StartAddress { get; set; }

        public byte ControlByte { get; set; }

        public bool Enable { get; set; }

        public bool Virtual { get; set; }
        public bool VirtualSpecified { get; set; }

        public ushort[] Pdo { get; set; }

        public void WriteXml(int index, XmlWriter writer)
        {
            writer.WriteStartElement($"Sm{index}");
            SerializerHelper.WriteElement(writer, "Type", Type.ToXmlString());
            if (MinSizeSpecified)
            {
                SerializerHelper.WriteElement(writer, "MinSize", MinSize);
            }
            if (MaxSizeSpecified)
            {
                SerializerHelper.WriteElement(writer, "MaxSize", MaxSize);
            }
            if (DefaultSizeSpecified)
            {
                SerializerHelper.WriteElement(writer, "DefaultSize", DefaultSize);
            }
            SerializerHelper.WriteElement(writer, "StartAddress", StartAddress);
            SerializerHelper.WriteElement(writer, "ControlByte", ControlByte);
            SerializerHelper.WriteElement(writer, "Enable", Enable);
            if (VirtualSpecified)
            {
                SerializerHelper.WriteElement(writer, "Virtual", Virtual);
            }
            // Sorting a copy made by ToList leaves the Pdo array in its stored order while the
            // output is ascending: Pdo = [0x1A01, 0x1A00] writes 0x1A00 and then 0x1A01.
            var tempPdos = Pdo.ToList();
            tempPdos.Sort((x, y) => x.CompareTo(y));
            foreach (var pdo in tempPdos)
            {
                SerializerHelper.WriteElement(writer, "Pdo", pdo);
            }
            writer.WriteEndElement();
        }
    }
}
