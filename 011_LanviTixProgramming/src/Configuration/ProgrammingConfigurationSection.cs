/*
 * Defines the programming configuration section and exports it through MEF as an ISection. It
 * holds a general element, a statements element and a required version number. GetSection loads
 * the stored instance under the name this class reports. CheckVersion then lifts a stored version
 * that is below the expected one up to it.
 */
using System;
using System.ComponentModel.Composition;
using System.Configuration;
using TelveVo.Create3D;

namespace LanviTix.Programming.Configuration
{
    [Export(typeof(ISection))]
    public sealed class ProgrammingConfigurationSection : ConfigurationSection, IProgrammingConfigurationSection, ISection
    {
        [ConfigurationProperty("generalElement")]
        public GeneralElement GeneralElement
        {
            get => (GeneralElement)this["generalElement"];
            set => this["generalElement"] = value;
        }

        [ConfigurationProperty("statementsElement")]
        public StatementsElement StatementsElement
        {
            get => (StatementsElement)this["statementsElement"];
            set => this["statementsElement"] = value;
        }

        #region IProjectConfigurationSection

        public string SectionName => "ProgrammingConfigurationSection";

        public Type SectionType => typeof(IProgrammingConfigurationSection);

        [ConfigurationProperty("SectionVersion", DefaultValue = 1, IsRequired = true)]
        public int SectionVersion
        {
            get => (int)this["SectionVersion"];
            private set => this["SectionVersion"] = value;
        }

        #endregion IProjectConfigurationSection

        public ISection GetSection(System.Configuration.Configuration userSettingConfiguration)
        {
            // The lookup uses SectionName, so the stored section is found only under the exact
            // name returned above.
            return ConfigurationHelper.GetConfigurationSection<ProgrammingConfigurationSection>(SectionName, userSettingConfiguration);
        }

        public void CheckVersion()
        {
            const int ExpectedVersion = 1;

            // Only raises the version: a stored 0 becomes 1, while a stored 1 or 2 is left as it
            // is.
            if (ExpectedVersion <= SectionVersion)
                return;
            SectionVersion = ExpectedVersion;
        }

        /// <summary>
        /// Returns the section name, so lists of sections show that name.
        /// </summary>
        public override string ToString()
        {
            return SectionName;
        }
    }
}
