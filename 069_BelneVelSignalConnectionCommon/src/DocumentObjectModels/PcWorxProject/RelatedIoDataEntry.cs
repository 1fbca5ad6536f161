/*
 * One slot and sub-slot pair, written as the ushort attributes SlNr and SSlNr. RelatedIoData and
 * RelatedStateData both hold lists of it.
 */
using System.Diagnostics;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    [System.CLSCompliant(false)]
    public class RelatedIoDataEntry
    {
        private ushort slotNo;
        private ushort subSlotNo;

        /// <summary>
        /// Both numbers are ushort, so only values from 0 to 65535 can be read, and both are
        /// written even when they are 0.
        /// </summary>
        [XmlAttribute("SlNr")]
        public ushort SlotNo
        {
            [DebuggerStepThrough]
            get
            {
                return this.slotNo;
            }

            [DebuggerStepThrough]
            set
            {
                this.slotNo = value;
            }
        }

        [XmlAttribute("SSlNr")]
        public ushort SubSlotNo
        {
            [DebuggerStepThrough]
            get
            {
                return this.subSlotNo;
            }

            [DebuggerStepThrough]
            set
            {
                this.subSlotNo = value;
            }
        }
    }
}
