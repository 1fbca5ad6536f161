/*
 * Holds a slave's identity and addresses and writes them as the slave's Info element in a fixed
 * order: name, physical and auto-increment addresses, physics, vendor id, product code, revision
 * and serial numbers, product revision, and an optional device id. EtherCatSlave writes this block
 * first inside each Slave element.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class SlaveInformation
    {
        #region properties

        public ushort AutoIncrementAddress { get; set; }

        public string Name { get; set; }

        public ushort PhysicalAddress { get; set; }

        public string Physics { get; set; }

        public uint ProductCode { get; set; }

        public string ProductRevision { get; set; }

        public uint RevisionNumber { get; set; }

        public uint SerialNumber { get; set; }

        public int VendorId { get; set; }

        public string DeviceId { get; set; }

        #endregion properties

        #region Methods

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Info");
            SerializerHelper.WriteElementCData(writer, "Name", Name);
            SerializerHelper.WriteElement(writer, "PhysAddr", PhysicalAddress);
            SerializerHelper.WriteElement(writer, "AutoIncAddr", AutoIncrementAddress);
            SerializerHelper.WriteElement(writer, "Physics", Physics);
            SerializerHelper.WriteElement(writer, "VendorId", VendorId);
            SerializerHelper.WriteElement(writer, "ProductCode", ProductCode);

            SerializerHelper.WriteElement(writer, "RevisionNo", RevisionNumber);
            SerializerHelper.WriteElement(writer, "SerialNo", SerialNumber);
            SerializerHelper.WriteElement(writer, "ProductRevision", ProductRevision);

            // DeviceId is the only optional child: a null or empty value leaves the element out,
            // while every other value is written even when it is empty or zero.
            if (!string.IsNullOrEmpty(DeviceId))
            {
                SerializerHelper.WriteElement(writer, "DeviceId", DeviceId);
            }

            writer.WriteEndElement();
        }

        #endregion Methods
    }
}
