/*
 * Lists SubModuleParameter items as SMPara elements and reports how many there are in the SMCnt
 * attribute.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using Xml = System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    [System.CLSCompliant(false)]
    public class SubModuleParameters
    {
        /// <summary>
        /// Initialized once and exposed without a setter, so callers add items to it in place.
        /// </summary>
        private Collection<SubModuleParameter> content = new Collection<SubModuleParameter>();

        [Xml::XmlElement("SMPara")]
        public Collection<SubModuleParameter> Content
        {
            [DebuggerStepThrough]
            get
            {
                return this.content;
            }
        }

        /// <summary>
        /// SMCnt is recomputed from content, and an SMCnt found in the input is thrown away.
        /// </summary>
        [Xml::XmlAttribute("SMCnt")]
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
