/*
 * Describes one configured import/export filter provider, read from configuration as XML. It holds
 * the format name used to match filters, the name shown to users, and the name of the component
 * that supplies the filters. All three are serialized as XML attributes.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.ImportExportWizard
{
    /// <summary>
    /// Implements the import, export filter provider for configuration
    /// </summary>
    [XmlRootAttribute("ImportExportFilterProvider")]
    public class ImportExportFilterProvider : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute]
        [DefaultValue("")]
        [Description("Eye friendly name of the file format.")]
        [Category("General")]
        public string FormatName
        {
            get
            {
                return formatName;
            }

            set
            {
                formatName = value;
            }
        }

        [XmlAttribute]
        [DefaultValue("")]
        [Description("The eye friendly filter name.")]
        [Category("General")]
        public string DisplayName
        {
            get
            {
                return displayName;
            }

            set
            {
                displayName = value;
            }
        }

        [XmlAttribute]
        [DefaultValue("")]
        [Description("The needed importer component.")]
        [Category("General")]
        public string ComponentName
        {
            get
            {
                return componentName;
            }

            set
            {
                componentName = value;
            }
        }

        /// <summary>
        /// Empty strings keep the properties non-null when an attribute is absent from the
        /// configuration, because the serializer only sets attributes that are present.
        /// </summary>
        public ImportExportFilterProvider()
        {
            FormatName = "";
            ComponentName = "";
            DisplayName = "";
        }

        /// <summary>
        /// Lists that show providers through ToString display the translated name.
        /// </summary>
        public override string ToString()
        {
            return displayName;
        }

        string componentName;
        string formatName;
        string displayName;
    }

}
