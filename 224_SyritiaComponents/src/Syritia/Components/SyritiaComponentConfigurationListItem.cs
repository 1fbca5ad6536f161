using System.Xml.Serialization;

namespace Syritia.Components
{
    /// <summary>
    /// Base of one item of a configuration section that holds a list. Items that are not valid after
    /// <see cref="Validate"/> are left out of the list read.
    /// </summary>
    public class SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Gets or sets whether the item is usable.
        /// </summary>
        [XmlIgnore]
        public bool IsValid { get; set; } = true;

        /// <summary>
        /// Checks the values read from the configuration and clears <see cref="IsValid"/> if they are not usable.
        /// </summary>
        public virtual void Validate()
        {
        }
    }
}
