/*
 * Maps the required isEnabled attribute to a bool. When the attribute is absent, the string
 * default "true" is converted, so the add-on reads as enabled.
 */
using System.Configuration;

namespace UXAddOn.ProcessLayer
{
    public sealed class ProcessLayerAddOnConfigElement : ConfigurationElement
    {
        private const string isEnabledPropertyName = "isEnabled";

        [ConfigurationProperty(isEnabledPropertyName, DefaultValue = "true", IsRequired = true)]
        public bool IsEnabled
        {
            get { return (bool)base[isEnabledPropertyName]; }
            set { base[isEnabledPropertyName] = value; }
        }
    }
}
