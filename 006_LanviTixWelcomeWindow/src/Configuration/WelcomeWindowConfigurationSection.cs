using System;
using System.Configuration;
using System.ComponentModel.Composition;
using TelveVo.Create3D;


namespace LanviTix.WelcomeWindow.Configuration
{
	/// <summary>
	/// Exported as an ISection so the settings service can discover and load it through MEF.
	/// </summary>
	[Export(typeof(ISection))]
	internal class WelcomeWindowConfigurationSection : ConfigurationSection, IWelcomeWindowConfigurationSection
	{
		/// <summary>
		/// Gets the name of this configuration section.
		/// </summary>
		public string SectionName => "WelcomeWindowConfigurationSection";

		/// <summary>
		/// Gets the configuration section <see cref="Type"/>.
		/// </summary>
		public Type SectionType => (typeof(IWelcomeWindowConfigurationSection));

		/// <summary>
		/// Gets or sets the version of this configuration section.
		/// </summary>
		[ConfigurationProperty("SectionVersion", DefaultValue = "1", IsRequired = true)]
		public int SectionVersion
		{
			get { return (int)this["SectionVersion"]; }
			// Private setter; only CheckVersion changes the version.
			private set { this["SectionVersion"] = value; }
		}

		/// <summary>
		/// Gets or sets the application setting element.
		/// </summary>
		[ConfigurationProperty("appSettingsElement")]
		public AppSettingsElement AppSettingsElement
		{
			get { return (AppSettingsElement)this["appSettingsElement"]; }
			set { this["appSettingsElement"] = value; }
		}

		/// <summary>
		/// Gets or sets the user setting element.
		/// </summary>
		[ConfigurationProperty("userSettingsElement")]
		public UserSettingsElement UserSettingsElement
		{
			get { return (UserSettingsElement)this["userSettingsElement"]; }
			set { this["userSettingsElement"] = value; }
		}

		/// <summary>
		/// Gets the configuration section <see cref="ISection"/> from the user settings configuration (user.config).
		/// </summary>
		/// <param name="userSettingConfiguration">The user settings configuration.</param>
		/// <returns>Returns the configuration section <see cref="ISection"/> from the user settings configuration (user.config).</returns>
		public ISection GetSection(System.Configuration.Configuration userSettingConfiguration)
		{
			// Reads the section stored under SectionName from the given user configuration.
			return ConfigurationHelper.GetConfigurationSection<WelcomeWindowConfigurationSection>(SectionName, userSettingConfiguration);
		}

		/// <summary>
		/// Check if the configuration section version is up to date and update them as needed.
		/// </summary>
		public void CheckVersion()
		{
			// Stored sections older than this are raised to it; newer ones are left alone, e.g. a
			// stored 2 stays 2.
			const int PluginVersion = 1;

			if (SectionVersion >= PluginVersion)
			{
				return;
			}

			SectionVersion = PluginVersion;
		}

		/// <summary>
		/// Gets the string representation of this class.
		/// </summary>
		/// <returns>The string representation of this class.</returns>
		public override string ToString()
		{
			return SectionName;
		}
	}
}
