/*
 * Writes one PDO description as an XML element whose name the caller chooses, such as TxPdo or
 * RxPdo from SlaveProcessData. Flags with a Specified companion are written as attributes only
 * when that companion is true. The Index, Name, Exclude and entry child elements follow.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    using BelneVel.Dtms.Common;
    using System.Xml;

    internal class SlavePdo
    {
        public bool Fixed { get; set; }
        public bool FixedSpecified { get; set; }
        public bool Mandatory { get; set; }
        public bool MandatorySpecified { get; set; }
        public bool Virtual { get; set; }
        public bool VirtualSpecified { get; set; }
        public byte SyncManager { get; set; }
        public bool SyncManagerSpecified { get; set; }
        public byte SyncUnit { get; set; }
        public bool SyncUnitSpecified { get; set; }
        public byte Fmmu { get; set; }
        public bool FmmuSpecified { get; set; }
        public ushort Index { get; set; }
        public string Name { get; set; }
        public ushort[] Exclude { get; set; }
        public PdoEntry[] Entry { get; set; }

        internal void WriteXml(string name, XmlWriter writer)
        {
            // XmlWriter accepts attributes only before any child content, so all attribute writes
            // come before the Index element.
            writer.WriteStartElement(name);
            if (FixedSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "Fixed", Fixed);
            }
            if (MandatorySpecified)
            {
                SerializerHelper.WriteAttribute(writer, "Mandatory", Mandatory);
            }
            if (VirtualSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "Virtual", Virtual);
            }
            if (SyncManagerSpecified)
            {
                // SyncManager and SyncUnit go out under the short attribute names Sm and Su.
                SerializerHelper.WriteAttribute(writer, "Sm", SyncManager);
            }
            if (SyncUnitSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "Su", SyncUnit);
            }
            EtherCatSerializerHelper.WriteEtherCatElement(writer, "Index", Index);
            SerializerHelper.WriteElement(writer, "Name", Name);
            // A null Exclude writes nothing; otherwise each value becomes its own Exclude element,
            // in array order.
            if (Exclude != null)
            {
                foreach (ushort value in Exclude)
                {
                    SerializerHelper.WriteElement(writer, "Exclude", value);
                }
            }
            SerializerHelper.WriteArray(writer, Entry);
            writer.WriteEndElement();
        }
    }
}
