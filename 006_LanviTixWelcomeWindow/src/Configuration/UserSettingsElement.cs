using System.Configuration;


namespace LanviTix.WelcomeWindow.Configuration
{
	/// <summary>
	/// Configuration element holding the per-user choice; the property is required and defaults to
	/// false.
	/// </summary>
	internal class UserSettingsElement : ConfigurationElement
	{
		/// <summary>
		/// Gets or sets whether the Welcome Window should be opened again.
		/// </summary>
		[ConfigurationProperty("dontShowAtStartupAgain", DefaultValue = "false", IsRequired = true)]
		public bool DontShowAtStartupAgain
		{
			// Reads the boxed value held by the base ConfigurationElement under the attribute
			// name.
			get { return (bool)this["dontShowAtStartupAgain"]; }
			set { this["dontShowAtStartupAgain"] = value; }
		}
	}
}
