using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.WorkVisual.Trace.Config.DataContracts
{
    /// <summary>
    /// Configuration object for the trace option component.
    /// </summary>
    public class TraceOptionConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>
        /// Name of the section this component configuration is read under.
        /// </summary>
        public static readonly string SectionName = "BelneVel.Trace";

        /// <summary>
        /// Gets or sets the default value for the pre trigger.
        /// </summary>
        public int DefaultPreTrigger { get; set; }
       
        /// <summary>
        /// Gets or sets a value indicating whether the trigger limitation is Active
        /// </summary>
        public bool IsTriggerLimitationActive { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether the legacy names should be shown as a tooltip.
        /// </summary>
        [XmlAttribute]
        public bool IsLegacyNamesTooltipActive { get; set; }
    }
}
