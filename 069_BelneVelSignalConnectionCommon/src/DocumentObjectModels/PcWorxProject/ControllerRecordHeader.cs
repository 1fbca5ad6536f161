/*
 * Carries the CRHdr element of a controller record as two attributes, a VLID and a CRPrio
 * priority, each stored as given without checks.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public class ControllerRecordHeader
    {
        [XmlAttribute("VLID")]
        public VLanId VLanId
        {
            get { return vLanId; }
            set { vLanId = value; }
        }

        [XmlAttribute("CRPrio")]
        public ControllerRecordPriority Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        private VLanId vLanId;
        private ControllerRecordPriority priority;
    }
}
