/*
 * Configuration section that holds the add-on's enabled element and a version number. It is
 * exported through MEF as an ISection, so a settings service can find it by its section name and
 * interface type. GetSection reads the stored section from a supplied configuration, and
 * CheckVersion raises old version values.
 */
using System;
using System.Configuration;
using System.ComponentModel.Composition;
using TelveVo.Create3D;

namespace UXAddOn.ArcWeld
{
    [Export(typeof(ISection))]
    public class ArcWeldAddOnSection : ConfigurationSection, IArcWeldAddOnSection
    {
        private const string ArcWeldAddOnElementPropertyName = "ArcWeldAddOnElement";

        [ConfigurationProperty(ArcWeldAddOnElementPropertyName)]
        public ArcWeldAddOnConfigElement ArcWeldAddOnElement
        {
            get => (ArcWeldAddOnConfigElement)this[ArcWeldAddOnElementPropertyName];
            set => this[ArcWeldAddOnElementPropertyName] = value;
        }

        public override string ToString() => this.SectionName;

        public string SectionName => "ArcWeldAddOnSection";

        public Type SectionType => typeof(IArcWeldAddOnSection);

        private const string sectionVersionPropertyName = "SectionVersion";

        /// <summary>
        /// The default is given as the string "1", which the configuration system converts to the
        /// int property type.
        /// </summary>
        [ConfigurationProperty(sectionVersionPropertyName, DefaultValue = "1", IsRequired = true)]
        public int SectionVersion
        {
            get => (int)this[sectionVersionPropertyName];
            private set => this[sectionVersionPropertyName] = value;
        }

        public ISection GetSection(System.Configuration.Configuration userSettingConfiguration)
        {
            // Looks up the stored section under SectionName in the supplied configuration, rather
            // than returning this instance.
            return ConfigurationHelper.GetConfigurationSection<ArcWeldAddOnSection>(SectionName, userSettingConfiguration);
        }

        #region ISection Members

        public void CheckVersion()
        {
            // Any value below 1, such as 0 or a negative number, is raised to 1. Higher versions
            // are left unchanged.
            if (SectionVersion < 1)
            {
                SectionVersion = 1;
            }
        }
        #endregion
    }
}
