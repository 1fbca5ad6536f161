/*
 * Holds the SubModuleElementDescription items of a sub-module as repeated SMElDes elements, with
 * their number written as the ElCnt attribute.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using Xml = System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    [System.CLSCompliant(false)]
    public class SubModuleElementDescriptions
    {
        private Collection<SubModuleElementDescription> content = new Collection<SubModuleElementDescription>();

        /// <summary>
        /// Get-only; XmlSerializer appends deserialized items to this existing collection.
        /// </summary>
        [Xml::XmlElement("SMElDes")]
        public Collection<SubModuleElementDescription> Content
        {
            [DebuggerStepThrough]
            get
            {
                return this.content;
            }
        }

        /// <summary>
        /// Derived from the list each time it is read, so ElCnt cannot fall out of step with the
        /// elements that are written.
        /// </summary>
        [Xml::XmlAttribute("ElCnt")]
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
