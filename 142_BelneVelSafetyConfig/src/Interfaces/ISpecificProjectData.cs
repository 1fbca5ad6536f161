/*
 * Project-specific name lists and overwrite entries, as settable string arrays beside read-only
 * lists.
 */
namespace BelneVel.SafetyConfig.Interfaces
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using BelneVel.SafetyConfig.Common;

    /// <summary>
    /// Project specific names and overwrite entries.
    /// </summary>
    public interface ISpecificProjectData
    {
        string[] AxisRangeNameItems { get; set; }

        string[] MonitoringSpaceNameItems { get; set; }

        /// <summary>
        /// XmlIgnore keeps this list out of XML serialization; the settable array
        /// MonitoringSpaceNameItems is the serializable form.
        /// </summary>
        [XmlIgnore]
        IList<string> MonitoringSpaceNames { get; }

        SafetyOverwriteEntries OverwriteEntries { get; set; }

        string[] ToolNameItems { get; set; }

        /// <summary>
        /// Same pattern as MonitoringSpaceNames, with ToolNameItems as the serializable array.
        /// </summary>
        [XmlIgnore]
        IList<string> ToolNames { get; }

        string[] WorkspaceNameItems { get; set; }
    }
}
