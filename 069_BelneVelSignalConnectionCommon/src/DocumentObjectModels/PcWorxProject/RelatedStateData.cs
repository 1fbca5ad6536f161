/*
 * Same shape as RelatedIoData but serialized under different names: the entries become RelIOCS
 * elements and the count becomes RelIOCSCnt.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    [System.CLSCompliant(false)]
    public class RelatedStateData
    {
        private Collection<RelatedIoDataEntry> content = new Collection<RelatedIoDataEntry>();

        /// <summary>
        /// Reuses RelatedIoDataEntry, so each RelIOCS element carries the same SlNr and SSlNr
        /// attributes as a RelDat element.
        /// </summary>
        [XmlElement("RelIOCS")]
        public Collection<RelatedIoDataEntry> Content
        {
            [DebuggerStepThrough]
            get
            {
                return this.content;
            }
        }

        /// <summary>
        /// Derived from the list; a RelIOCSCnt value read from XML is ignored.
        /// </summary>
        [XmlAttribute("RelIOCSCnt")]
        public int Count
        {
            [DebuggerStepThrough]
            get
            {
                return this.content.Count;
            }

            [DebuggerStepThrough]
            set
            {
                // Count is calculated from content, so ignore the set.
            }
        }
    }
}
