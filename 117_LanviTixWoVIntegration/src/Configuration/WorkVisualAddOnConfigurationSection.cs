/*
 * A configuration section for the WorkVisual connection, exported for MEF as an ISection. It holds
 * a version number and one nested element with the add-on settings. GetSection loads the stored
 * copy of this section by its name from a given configuration.
 */
using System;
using System.ComponentModel.Composition;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using TelveVo.Create3D;

namespace LanviTix.WoVIntegration.Configuration
{
    /// <summary>
    /// <see cref="ConfigurationSection"/> for WorkVisual connection.
    /// </summary>
    [Export(typeof(ISection))]
    public sealed class WorkVisualAddOnConfigurationSection : ConfigurationSection, IWorkVisualAddOnConfigurationSection, ISection
    {
        /// <summary>
        /// Name of this configuration section.
        /// </summary>
        public string SectionName => "WorkVisualAddOnConfigurationSection";

        /// <summary>
        /// Gets the type of the section.
        /// </summary>
        /// <value>
        /// The type of the section.
        /// </value>
        public Type SectionType => typeof(IWorkVisualAddOnConfigurationSection);

        /// <summary>
        /// Required attribute with a default of 1; the setter is private, so only CheckVersion
        /// changes it.
        /// </summary>
        [ConfigurationProperty("SectionVersion", DefaultValue = "1", IsRequired = true)]
        public Int32 SectionVersion
        {
            get { return (Int32)this["SectionVersion"]; }
            private set { this["SectionVersion"] = value; }
        }

        /// <summary>
        /// The section is looked up by SectionName in the configuration that is passed in.
        /// </summary>
        public ISection GetSection(System.Configuration.Configuration userSettingConfiguration)
        {
            return ConfigurationHelper.GetConfigurationSection<WorkVisualAddOnConfigurationSection>(SectionName, userSettingConfiguration);
        }

        /// <summary>
        /// Raises a version below 1 to 1, so a stored 0 becomes 1; values of 1 or more are left as
        /// they are.
        /// </summary>
        public void CheckVersion()
        {
            if (1 <= SectionVersion) 
                return;

            SectionVersion = 1;
        }

        /// <summary>
        /// The nested element with the isEnabled and selectedVersion attributes is stored under
        /// "workVisualAddOnElement".
        /// </summary>
        [ConfigurationProperty("workVisualAddOnElement")]
        public WorkVisualAddOnConfiguration Configuration
        {
            get { return (WorkVisualAddOnConfiguration)this["workVisualAddOnElement"]; }
            set { this["workVisualAddOnElement"] = value; }
        }

        public override string ToString()
        {
            return this.SectionName;
        }
    }
}
