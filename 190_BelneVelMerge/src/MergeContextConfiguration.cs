using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Configuration;

using System;
using System.Xml.Serialization;

namespace BelneVel.Merge
{
    /// <summary>
    ///     Configuration for a MergeContext component.
    /// </summary>
    [XmlRoot("MergeContext")]
    public class MergeContextConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        ///     Name of the configuration section (specified in Service.config).
        /// </summary>
        public const string SectionName = "BelneVel.Merge.Context";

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
            // Serialized as the Type attribute of the MergeContext element. The assembly-qualified
            // name is kept as plain text and is not resolved here.
            get;
            set;
        }
    }
}
