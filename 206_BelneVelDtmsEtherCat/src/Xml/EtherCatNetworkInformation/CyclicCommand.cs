/*
 * Holds one cyclic command of a frame and writes it as a Cmd element whose children follow a fixed
 * order: states, comment, command, the optional addressing fields, data length, optional count and
 * the two offsets. Each optional value has a paired Specified flag, and only the flag decides
 * whether the value is written, so a zero value is still written when its flag is set.
 */
using BelneVel.Dtms.Common;
using System.Diagnostics;
using System.Text;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    [DebuggerDisplay("Cmd={Command}, States={StateString}")]
    internal class CyclicCommand : IXmlWritable
    {
        #region Properties

        public State[] State { get; set; }

        public string Comment { get; set; }

        public byte Command { get; set; }

        public uint Address { get; set; }

        public bool AddressSpecified { get; set; }

        public ushort PhysicalAddress { get; set; }

        public bool PhysicalAddressSpecified { get; set; }

        public ushort MemoryOffset { get; set; }

        public bool MemoryOffsetSpecified { get; set; }

        public ushort DataLength { get; set; }

        public ushort Count { get; set; }

        public bool CountSpecified { get; set; }

        public uint InputOffset { get; set; }

        public uint OutputOffset { get; set; }

        /// <summary>
        /// Joins the states for the debugger display: states A and B first give "A | B | ", and
        /// TrimEnd strips the trailing bar and spaces to leave "A | B"; no states give an empty
        /// string.
        /// </summary>
        private string StateString
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                foreach (State s in this.State)
                {
                    builder.AppendFormat("{0} | ", s);
                }
                return builder.ToString().TrimEnd('|', ' ');
            }
        }
        #endregion Properties

        #region IXmlWritable

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Cmd");

            // Each state becomes its own State element, in array order; State must be non-null
            // here, as in StateString, since both iterate it without a check.
            foreach (State s in this.State)
            {
                SerializerHelper.WriteElement(writer, "State", s.ToXmlString());
            }

            SerializerHelper.WriteElementCData(writer, "Comment", Comment);
            SerializerHelper.WriteElement(writer, "Cmd", Command);
            if (AddressSpecified)
            {
                SerializerHelper.WriteElement(writer, "Addr", Address);
            }

            if (PhysicalAddressSpecified)
            {
                SerializerHelper.WriteElement(writer, "Adp", PhysicalAddress);
            }

            if (MemoryOffsetSpecified)
            {
                SerializerHelper.WriteElement(writer, "Ado", MemoryOffset);
            }

            SerializerHelper.WriteElement(writer, "DataLength", DataLength);
            if (CountSpecified)
            {
                SerializerHelper.WriteElement(writer, "Cnt", Count);
            }

            SerializerHelper.WriteElement(writer, "InputOffs", InputOffset);
            SerializerHelper.WriteElement(writer, "OutputOffs", OutputOffset);
            
            writer.WriteEndElement();
        }

        #endregion IXmlWritable
    }
}
