/*
 * Wraps the list of ModuleParameter entries, which are serialized as repeated ModPara elements
 * next to a ModParCnt count attribute.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public class ModuleParameters
    {
        private Collection<ModuleParameter> content = new Collection<ModuleParameter>();

        /// <summary>
        /// There is no setter, so when reading, XmlSerializer fills the existing collection through
        /// this getter.
        /// </summary>
        [XmlElement("ModPara")]
        public Collection<ModuleParameter> Content
        {
            [DebuggerStepThrough]
            get
            {
                return this.content;
            }
        }

        /// <summary>
        /// A ModParCnt read from XML is discarded. For example, ModParCnt="5" over two ModPara
        /// elements still gives a Count of 2.
        /// </summary>
        [XmlAttribute("ModParCnt")]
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
