/*
 * Collects RelatedIoDataEntry slot pairs as repeated RelDat elements, with a RelDatCnt count
 * attribute.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    [System.CLSCompliant(false)]
    public class RelatedIoData
    {
        /// <summary>
        /// Created at construction and never replaced, so Content is never null.
        /// </summary>
        private Collection<RelatedIoDataEntry> content = new Collection<RelatedIoDataEntry>();

        [XmlElement("RelDat")]
        public Collection<RelatedIoDataEntry> Content
        {
            [DebuggerStepThrough]
            get
            {
                return this.content;
            }
        }

        /// <summary>
        /// On output the attribute mirrors content.Count; for example, three RelDat entries give
        /// RelDatCnt="3". An incoming value has no effect.
        /// </summary>
        [XmlAttribute("RelDatCnt")]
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
