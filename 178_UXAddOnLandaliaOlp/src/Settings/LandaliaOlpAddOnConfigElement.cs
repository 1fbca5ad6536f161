/*
 * Configuration element that stores the add-on's enabled flag in the isEnabled attribute, which is
 * declared required with a default of false.
 */
namespace UXAddOn.Landalia.Olp.Settings
{
    using System.Configuration;
    using TelveVo.Create3D;

    public sealed class LandaliaOlpAddOnConfigElement : ConfigurationElement
    {
        #region Fields

        private const string IsEnabledPropertyName = "isEnabled";

        #endregion

        #region Properties, Indexers

        [ConfigurationProperty(IsEnabledPropertyName, IsRequired = true, DefaultValue = "false")]
        public bool IsEnabled
        {
            // The base indexer returns object, so the value is unboxed to bool.
            get => (bool)this[IsEnabledPropertyName];
            set => this[IsEnabledPropertyName] = value;
        }

        #endregion
    }
}
