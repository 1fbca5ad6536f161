using System;
using System.Configuration;
using System.IO;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;

namespace BelneVel.AFApplicationCore
{
    /// <summary>
    /// Collection of settings that drive the behavior of the application.
    /// </summary>
    public class ApplicationConfiguration
    {
        /// <summary>
        /// Cached once per process: the first call reads the app settings and every later call
        /// returns the stored value, so a change to the setting after that first read has no effect
        /// until restart.
        /// </summary>
        private static bool? useLandaliaFramework;
        private string singleInstanceServiceAddress;
        private string mainWindowConstructor = "GetMainForm";
        private string uiFrameworkImplType = "Syritia.StandardUI.StandardUIFramework, Syritia.StandardUIImpl";
        private readonly string wpfMainWindowConstructor = "GetMainWindow";
        private readonly string wpfUiFrameworkImplType = "BelneVel.BrisaLioFramework.Implementation.LandaliaApplicationMainWindow, BelneVel.BrisaLioFramework";

        public ApplicationConfiguration()
        {
            // Yields "<startup path>\WorkVisual.bmp"; callers may overwrite it after construction.
            SplashScreenPath = Path.ChangeExtension(
                Path.Combine(ApplicationPaths.StartupPath, "WorkVisual"),
                ".bmp");
        }

        /// <summary>
        /// Gets or sets a value indicating whether option profiles are used.
        /// </summary>
        public bool UseOptionProfiles { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the main window is hidden.
        /// </summary>
        public bool HideMainWindow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether multiple instances of the application are allowed.
        /// </summary>
        public bool IsMultiInstanceAllowed { get; set; }

        /// <summary>
        /// Gets or sets the name of the method constructing the main window.
        /// </summary>
        public string MainWindowConstructor
        {
            // When the WPF framework is enabled the getter ignores whatever was assigned through
            // the setter, so a value set here only takes effect for the Windows Forms path.
            get { return UseLandaliaFramework() ? wpfMainWindowConstructor : mainWindowConstructor; }
            set { mainWindowConstructor = value; }
        }

        /// <summary>
        /// Gets or sets the name of the open command.
        /// </summary>
        public string OpenCommandName { get; set; }

        /// <summary>
        /// Gets or sets the used single instance service address.
        /// </summary>
        public string SingleInstanceServiceAddress
        {
            get { return singleInstanceServiceAddress; }
            [UsedImplicitly]
            set { singleInstanceServiceAddress = value; }
        }

        /// <summary>
        /// Gets or sets the implementation type of the UI framework.
        /// </summary>
        public string UiFrameworkImplType
        {
            // Same rule as MainWindowConstructor: the WPF type name wins whenever
            // UseLandaliaFramework() is true, regardless of the assigned value.
            get { return UseLandaliaFramework() ? wpfUiFrameworkImplType : uiFrameworkImplType; }
            set { uiFrameworkImplType = value; }
        }

        /// <summary>
        /// Gets or sets the URI of the WPF resources.
        /// </summary>
        public Uri WpfResourcesUri { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether an external message loop is used.
        /// </summary>
        public bool ExternalMessageLoop { get; set; }

        /// <summary>
        /// Gets or sets the startup subdirectory.
        /// </summary>
        public string StartupSubdirectory { get; set; }

        /// <summary>
        /// Gets or sets the handler for the configuration files.
        /// </summary>
        public IConfigurationFilesHandling ConfigurationFileHandling { get; set; }

        /// <summary>
        /// Gets or sets the path of the splash screen bitmap.
        /// </summary>
        public string SplashScreenPath { get; set; }

        /// <summary>
        /// Determines whether the WPF based UI framework is configured in the application settings.
        /// </summary>
        /// <returns>True if the setting is present and set to true.</returns>
        public static bool UseLandaliaFramework()
        {
            if (!useLandaliaFramework.HasValue)
            {
                // A present but non-boolean value makes bool.Parse throw; that case and any
                // configuration read failure fall back to false and are cached like a real answer.
                try
                {
                    useLandaliaFramework = ConfigurationManager.AppSettings.AllKeys.Contains("UseLandaliaFramework")
                                       && bool.Parse(ConfigurationManager.AppSettings["UseLandaliaFramework"]);
                }
                catch (Exception)
                {
                    useLandaliaFramework = false;
                }
            }

            return useLandaliaFramework.Value;
        }
    }

}
