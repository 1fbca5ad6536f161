/*
 * Lists SubModuleDescription items as SMDes elements and writes their number as SMCnt, the same
 * attribute name that SubModuleParameters uses.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using Xml = System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    [System.CLSCompliant(false)]
    public class SubModules
    {
        private Collection<SubModuleDescription> content = new Collection<SubModuleDescription>();

        /// <summary>
        /// Items are added to this collection in place, because the property has no setter.
        /// </summary>
        [Xml::XmlElement("SMDes")]
        public Collection<SubModuleDescription> Content
        {
            [DebuggerStepThrough]
            get
            {
                return this.content;
            }
        }

        /// <summary>
        /// For example, four SMDes entries are written with SMCnt="4", whatever count the input
        /// carried.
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
