/*
 * Binds a required boolean isEnabled attribute, defaulting to false, that records whether the
 * add-on is switched on.
 */
using System.Configuration;

namespace UXAddOn.ArcWeld
{
    public sealed class ArcWeldAddOnConfigElement : ConfigurationElement
    {
        private const string isEnabledPropertyName = "isEnabled";
        [ConfigurationProperty(isEnabledPropertyName, IsRequired = true, DefaultValue = "false")]
        public bool IsEnabled
        {
            get => (bool)this[isEnabledPropertyName];
            set => this[isEnabledPropertyName] = value;
        }
    }
}
