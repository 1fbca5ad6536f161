using System.Diagnostics;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.Debugging
{
    /// <summary>
    /// One debugger provider of the section "BelneVel.Debugging.DebuggerProviders": the type to load and its priority
    /// (providers of a higher priority are loaded first).
    /// </summary>
    [DebuggerDisplay("Type={Type}, Priority={Priority}")]
    [XmlRoot("DebuggerProvider")]
    public class DebuggerProviderConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Gets or sets the assembly-qualified name of the provider type.
        /// </summary>
        [XmlAttribute]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the priority of the provider.
        /// </summary>
        [XmlAttribute]
        public int Priority { get; set; }

        public override void Validate()
        {
            this.IsValid = !string.IsNullOrEmpty(this.Type);
        }
    }
}
