using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Configuration;

using System;
using System.Xml.Serialization;

namespace BelneVel.Merge
{
    /// <summary>
    ///     Configuration for a the MergeSourceProvider component.
    /// </summary>
    [XmlRoot("MergeSourceProvider")]
    public class MergeSourceProviderConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        ///     Name of the configuration section (specified in Service.config).
        /// </summary>
        public const string SectionName = "BelneVel.Merge.SourceProviders";

        /// <summary>
        ///     Gets the assembly-qualified type name.
        /// </summary>
        /// 
        /// <value>
        ///     The type.
        /// </value>
        [XmlAttribute("Type")]
        public string Type
        {
            // Read from the Type attribute as plain text. Nothing in this class checks that it
            // names a loadable type.
            get;
            set;
        }

        /// <summary>
        ///     Gets the priority.
        /// </summary>
        /// 
        /// <value>
        ///     The priority.
        /// </value>
        [XmlAttribute("Priority")]
        public int Priority
        {
            // A missing Priority attribute leaves the int default 0. No ordering by priority is
            // applied in this class.
            get;
            set;
        }
    }
}
