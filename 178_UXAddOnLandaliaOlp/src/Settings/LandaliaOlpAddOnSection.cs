/*
 * Configuration section that holds the add-on's settings element and a version number, exported as
 * ISection so the container can supply it among other sections. GetSection loads the stored copy
 * by SectionName from the given configuration, and CheckVersion raises any version below 1 to 1.
 */
namespace UXAddOn.Landalia.Olp.Settings
{
    using System;
    using System.ComponentModel.Composition;
    using System.Configuration;
    using TelveVo.Create3D;

    [Export(typeof(ISection))]
    public sealed class LandaliaOlpAddOnSection : ConfigurationSection, ILandaliaOlpAddOnSection
    {
        #region Fields

        private const string SectionVersionPropertyName = "SectionVersion";
        private const string LandaliaOlpAddOnElementPropertyName = "landaliaOlpAddOnElement";

        #endregion

        public override string ToString()
        {
            // Returns the fixed section name, so the section displays under that name.
            return this.SectionName;
        }


        #region Implements interface: ISection
        public string SectionName => "LandaliaOlpAddOnSection";

        /// <summary>
        /// Names the interface type by which the section is identified.
        /// </summary>
        public Type SectionType => typeof(ILandaliaOlpAddOnSection);

        [ConfigurationProperty(SectionVersionPropertyName, IsRequired = true, DefaultValue = "1")]
        public int SectionVersion
        {
            get => (int)this[SectionVersionPropertyName];
            // The setter is private, so within this class only CheckVersion changes the version.
            private set => this[SectionVersionPropertyName] = value;
        }

        public ISection GetSection(global::System.Configuration.Configuration userSettingConfiguration)
        {
            return ConfigurationHelper.GetConfigurationSection<LandaliaOlpAddOnSection>(this.SectionName, userSettingConfiguration);
        }

        public void CheckVersion()
        {
            if (SectionVersion < 1)
            {
                this.SectionVersion = 1;
            }
        }
        #endregion ISection

        #region Implements interface: ILandaliaOlpAddOnSection
        /// <summary>
        /// Declared without options, so the element is not required in the stored configuration.
        /// </summary>
        [ConfigurationProperty(LandaliaOlpAddOnElementPropertyName)]
        public LandaliaOlpAddOnConfigElement LandaliaOlpAddOnElement
        {
            get => (LandaliaOlpAddOnConfigElement)this[LandaliaOlpAddOnElementPropertyName];
            set => this[LandaliaOlpAddOnElementPropertyName] = value;
        }
        #endregion
    }
}
