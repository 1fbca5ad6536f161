using System.Diagnostics;
using Xml = System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    /// <summary>
    /// Holds only the related API submodule block, under element RelAPISMs.
    /// </summary>
    [System.CLSCompliant(false)]
    public class SubModuleParameter
    {
        private RelatedApiSubModules relatedApiSubModules;

        /// <summary>
        /// Gets or sets the related API sub-modules. Required if an F-SoftSPS Connection is established to another device.
        /// </summary>
        [Xml::XmlElement("RelAPISMs")]
        public RelatedApiSubModules RelatedApiSubModules
        {
            [DebuggerStepThrough]
            get
            {
                return this.relatedApiSubModules;
            }

            [DebuggerStepThrough]
            set
            {
                this.relatedApiSubModules = value;
            }
        }
    }
}
