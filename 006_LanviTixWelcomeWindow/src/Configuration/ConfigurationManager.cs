using System.Configuration;
using TelveVo.Create3D;



namespace LanviTix.WelcomeWindow.Configuration
{
	/// <summary>
	/// Single shared wrapper over the plugin's configuration section; every setter writes back
	/// through RefreshSection only when the value actually changes.
	/// </summary>
	public class ConfigurationManager
	{
		/// <summary>
		/// Synchronization object used in a lock statement.
		/// </summary>
		private static readonly object _padlock = new object();

		/// <summary>
		/// Instance of this class.
		/// </summary>
		private static ConfigurationManager _instance;

		/// <summary>
		/// Instance of <see cref="IApplicationSettingService"/>.
		/// </summary>
		private readonly IApplicationSettingService _applicationSettingService;

		/// <summary>
		/// Instance of the welcome window plugin configuration section.
		/// </summary>
		private readonly IWelcomeWindowConfigurationSection _section;

		/// <summary>
		/// Instance of the application settings element.
		/// </summary>
		private readonly AppSettingsElement _appSettingsElement;

		/// <summary>
		/// Instance of the user settings element.
		/// </summary>
		private readonly UserSettingsElement _userSettingsElement;



		/// <summary>
		/// Private so that GetInstance is the only way to create it.
		/// </summary>
		private ConfigurationManager(IApplicationSettingService applicationSettingService)
		{
			_applicationSettingService = applicationSettingService;

			// If the settings service has no stored section, a default one is created and
			// registered straight away so later writes have a section to refresh.
			_section = _applicationSettingService.GetSection<IWelcomeWindowConfigurationSection>();
			if (_section == null)
			{
				_section = new WelcomeWindowConfigurationSection();
				_ = _applicationSettingService.RefreshSection(_section);
			}

			// Missing elements fall back to new default elements; those fallbacks are not attached
			// to the section, so their changes would not be saved with it.
			_appSettingsElement = _section.AppSettingsElement ?? new AppSettingsElement();
			_userSettingsElement = _section.UserSettingsElement ?? new UserSettingsElement();
		}



		/// <summary>
		/// Singleton pattern constructor.
		/// </summary>
		/// <param name="applicationSettingService">Instance of <see cref="IApplicationSettingService"/>.</param>
		/// <returns>The class instance.</returns>
		public static ConfigurationManager GetInstance(IApplicationSettingService applicationSettingService)
		{
			// The lock keeps two threads from each building an instance; only the service passed
			// on the first call is used, later arguments are ignored.
			lock (_padlock)
			{
				_instance ??= new ConfigurationManager(applicationSettingService);
				return _instance;
			}
		}



		/// <summary>
		/// Gets or sets whether the welcome window plugin is deactivated in the application settings.
		/// </summary>
		public bool IsWelcomeWindowDeactivated
		{
			get
			{
				return _appSettingsElement.IsWelcomeWindowDeactivated;
			}

			// Skipping equal values avoids a RefreshSection write on every assignment.
			set
			{
				if (_appSettingsElement.IsWelcomeWindowDeactivated == value)
				{
					return;
				}

				_appSettingsElement.IsWelcomeWindowDeactivated = value;
				_ = _applicationSettingService.RefreshSection(_section);
			}
		}

		/// <summary>
		/// Used to set whether the Welcome Window is currently open.
		/// </summary>
		public bool IsWelcomeWindowActive
		{
			get
			{
				return _appSettingsElement.IsWelcomeWindowActive;
			}

			set
			{
				if (_appSettingsElement.IsWelcomeWindowActive == value)
				{
					return;
				}

				_appSettingsElement.IsWelcomeWindowActive = value;
				_ = _applicationSettingService.RefreshSection(_section);
			}
		}

		/// <summary>
		/// Gets or sets the last known Welcome Window width, this value will be used the next time the window is opened.
		/// </summary>
		public int WelcomeWindowWidth
		{
			get
			{
				return _appSettingsElement.WelcomeWindowWidth;
			}

			set
			{
				// Zero or negative sizes are ignored and the last stored width is kept, e.g.
				// setting 0 after 800 leaves 800.
				if (value < 1 || _appSettingsElement.WelcomeWindowWidth == value)
				{
					return;
				}

				_appSettingsElement.WelcomeWindowWidth = value;
				_ = _applicationSettingService.RefreshSection(_section);
			}
		}

		/// <summary>
		/// Gets or sets the last known Welcome Window height, this value will be used the next time the window is opened.
		/// </summary>
		public int WelcomeWindowHeight
		{
			get
			{
				return _appSettingsElement.WelcomeWindowHeight;
			}

			set
			{
				// Same rule as the width: values below 1 are dropped.
				if (value < 1 || _appSettingsElement.WelcomeWindowHeight == value)
				{
					return;
				}

				_appSettingsElement.WelcomeWindowHeight = value;
				_ = _applicationSettingService.RefreshSection(_section);
			}
		}

		/// <summary>
		/// Gets or sets the last time stamp of downloaded HTML raw data from the website in ticks.
		/// </summary>
		public long LastEditTimeTicks
		{
			get
			{
				return _appSettingsElement.LastEditTimeTicks;
			}

			// Stored as DateTime ticks, 100-nanosecond units, so one second is 10,000,000.
			set
			{
				if (_appSettingsElement.LastEditTimeTicks == value)
				{
					return;
				}

				_appSettingsElement.LastEditTimeTicks = value;
				_ = _applicationSettingService.RefreshSection(_section);
			}
		}

		/// <summary>
		/// Gets or sets whether the Welcome Window should be opened again.
		/// </summary>
		public bool DontShowAtStartupAgain
		{
			get
			{
				return _userSettingsElement.DontShowAtStartupAgain;
			}

			// Lives in the user settings element, unlike the other values, which sit in the
			// application settings element.
			set
			{
				if (_userSettingsElement.DontShowAtStartupAgain == value)
				{
					return;
				}

				_userSettingsElement.DontShowAtStartupAgain = value;
				_ = _applicationSettingService.RefreshSection(_section);
			}
		}
	}
}
