using System.Xml.Serialization;
using System.ComponentModel;
using Syritia.Components;

namespace Syritia.Text
{
    /// <summary>
    /// This is a configuration for the language provider factory
    /// </summary>
    [XmlRoot("LanguageProviderFactory")]
    public class LanguageProviderFactoryConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Both fields start as empty rather than null, so an unset attribute still reads back as
        /// an empty string.
        /// </summary>
        private string documentType = "";
        private string componentName = "";

        /// <summary>
        /// Initializes a new instance of the LanguageProviderFactoryConfiguration class.
        /// </summary>
        public LanguageProviderFactoryConfiguration() : base()
        {
        }

        /// <summary>
        /// Gets or sets the DocumentType that is supported by this configuration.
        /// </summary>
        [XmlAttribute()]
        [Description(@"The name document type.")]
        public string DocumentType
        {
            get { return this.documentType; }
            set { this.documentType = value; }
        }

        /// <summary>
        /// Gets or sets the componentName that consumes this configuration.
        /// </summary>
        [XmlAttribute()]
        [Description(@"The name of the component that implements the factory.")]
        public string ComponentName
        {
            get { return this.componentName; }
            set { this.componentName = value; }
        }

        /// <summary>
        /// Returns a string representation for the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // A configuration whose document type is null or empty falls back to the base text, so
            // list displays never show a blank entry.
            if (string.IsNullOrEmpty(this.documentType))
                return base.ToString();

            // When set, the document type alone is the display text, so two entries with the same
            // type look identical.
            return this.documentType;
        }
    }

}
