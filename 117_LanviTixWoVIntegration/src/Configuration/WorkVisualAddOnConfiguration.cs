using System.Configuration;

namespace LanviTix.WoVIntegration.Configuration
{
    /// <summary>
    /// Element for the add-on's settings. IsEnabled is required and defaults to true;
    /// SelectedVersion is optional.
    /// </summary>
    public class WorkVisualAddOnConfiguration : ConfigurationElement
    {
        private const string IsEnabledPropertyName = "isEnabled";
        private const string SelectedVersionPropertyName = "selectedVersion";

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="WorkVisualAddOnConfiguration" /> is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        [ConfigurationProperty(IsEnabledPropertyName, DefaultValue = "true", IsRequired = true)]
        public bool IsEnabled
        {
            // The casts rely on the configuration system converting the stored string defaults to
            // the property types.
            get { return (bool)this[IsEnabledPropertyName]; }
            set { this[IsEnabledPropertyName] = value; }
        }

        /// <summary>
        /// Gets or sets the selected version of WorkVisual.
        /// </summary>
        /// <value>
        /// The selected version.
        /// </value>
        [ConfigurationProperty(SelectedVersionPropertyName, DefaultValue = "8.7.8", IsRequired = false)]
        public string SelectedVersion
        {
            get { return (string)this[SelectedVersionPropertyName]; }
            set { this[SelectedVersionPropertyName] = value; }
        }
    }
}
