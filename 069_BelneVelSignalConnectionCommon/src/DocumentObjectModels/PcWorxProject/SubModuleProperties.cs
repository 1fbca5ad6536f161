using System.Diagnostics;
using Xml = System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    /// <summary>
    /// Two enum attributes; XmlSerializer writes each enum by its member name.
    /// </summary>
    public class SubModuleProperties
    {
        private SubModuleType subModuleType;
        private SharedInputType sharedInputType;

        /// <summary>
        /// Gets or sets the shared input type. This is only required for F-Submodules.
        /// </summary>
        [Xml::XmlAttribute("Shar")]
        public SharedInputType SharedInputType
        {
            [DebuggerStepThrough]
            get
            {
                return this.sharedInputType;
            }

            [DebuggerStepThrough]
            set
            {
                this.sharedInputType = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the sub module.
        /// </summary>
        [Xml::XmlAttribute("SMTyp")]
        public SubModuleType SubModuleType
        {
            [DebuggerStepThrough]
            get
            {
                return this.subModuleType;
            }

            [DebuggerStepThrough]
            set
            {
                this.subModuleType = value;
            }
        }
    }
}
