using TelveVo.Create3D;


namespace LanviTix.WelcomeWindow.Configuration
{
	/// <summary>
	/// Lookup contract for the settings service; GetSection on the manager asks for this interface
	/// type.
	/// </summary>
	internal interface IWelcomeWindowConfigurationSection : ISection
	{
		/// <summary>
		/// Gets or sets the application setting element.
		/// </summary>
		AppSettingsElement AppSettingsElement { get; set; }

		/// <summary>
		/// Gets or sets the user setting element.
		/// </summary>
		UserSettingsElement UserSettingsElement { get; set; }
	}
}
