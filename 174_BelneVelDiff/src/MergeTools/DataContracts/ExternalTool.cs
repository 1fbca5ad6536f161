/*
 * XML-serialized configuration entry that describes one external tool: its command, its argument
 * template, display name, the extensions it handles, its type and whether it is active.
 */
namespace BelneVel.Diff.MergeTools.DataContracts {
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using Syritia.Components;
    using Enums;

    [XmlRoot("ExternalTool")]
    [DebuggerDisplay("{ExternalToolType}: {DisplayName}")]
    public class ExternalTool : SyritiaComponentConfigurationListItem {

        [XmlAttribute("Arguments")]
        public string Arguments { get; set; }

        [XmlAttribute("Command")]
        public string Command { get; set; }

        [XmlAttribute("DisplayName")]
        public String DisplayName { get; set; }

        [XmlAttribute("Extension")]
        public String Extension { get; set; }

        [XmlAttribute("ExternalToolType")]
        public ExternalToolType ExternalToolType { get; set; }

        [XmlAttribute("IsActive")]
        public bool IsActive { get; set; }

        /// <summary>
        /// Has no XmlAttribute mark, so XmlSerializer writes this as a child element rather than as
        /// an attribute.
        /// </summary>
        public bool IsDefaultTool { get; set; }
    }
}
