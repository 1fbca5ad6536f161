/*
 * Writes the slave's DC element with the reference-clock flag, the two cycle times and the shift
 * time, all four every time and in this order; EtherCatSlave includes it only when this object is
 * set. ShiftTime is the only signed value, so it can hold a negative shift.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class SlaveDistributedClock
    {
        public bool ReferenceClock { get; set; }

        public uint CycleTime0 { get; set; }

        public uint CycleTime1 { get; set; }

        public int ShiftTime { get; set; }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DC");
            SerializerHelper.WriteElement(writer, "ReferenceClock", this.ReferenceClock);
            SerializerHelper.WriteElement(writer, "CycleTime0", this.CycleTime0);
            SerializerHelper.WriteElement(writer, "CycleTime1", this.CycleTime1);
            SerializerHelper.WriteElement(writer, "ShiftTime", this.ShiftTime);
            writer.WriteEndElement();
        }
    }
}
