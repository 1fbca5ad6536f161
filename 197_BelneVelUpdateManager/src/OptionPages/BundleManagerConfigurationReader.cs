using System;
using System.IO;

using JetBrains.Annotations;

using BelneVel.UpdateManager.Contracts;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.UpdateManager.OptionPages
{
	/// <summary>
	/// Handles the configuration of the bundle manager in workvisual option pages.
	/// </summary>
	public class BundleManagerConfigurationReader : IBundleManagerConfigurationReader
	{
		private readonly Syritia.Components.ISyritiaConfigurationService configurationService;

		private readonly IFileSystemAccess fileSystemAccess;

		[NotNull]
		private readonly Syritia.Components.ISyritiaApplicationPathService pathService;

		public BundleManagerConfigurationReader([NotNull] Syritia.Components.ISyritiaApplicationPathService pathService, [NotNull] Syritia.Components.ISyritiaConfigurationService configurationService, [NotNull] IFileSystemAccess fileSystemAccess)
		{
		    this.configurationService = configurationService ?? throw new ArgumentNullException("configurationService");
		    this.pathService = pathService ?? throw new ArgumentNullException("pathService");
		    this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException("fileSystemAccess");
		}

		/// <summary>
		/// Reads or initializes the bundle manager configuration if it does not exist yet. This is required when the workvisual bundle manager option page is initialized.
		/// The registration of the option pages cannot be done statically in the configuration, because the path service is only available at runtime.
		/// </summary>
		public void ReadOrInitializeBundleManagerConfiguration()
		{
			// A section that is missing or of another type is treated the same way and replaced by
			// a new default section.
			if (configurationService.ReadConfiguration(BundleManagerConfigurationSection.SectionName) is BundleManagerConfigurationSection bundleManagerConfiguration) {
				// A path the user did not choose follows the path service on every start, so a
				// changed application path takes effect.
				if (!bundleManagerConfiguration.IsBundlePathUserDefined) {
					// BundleManagerConfiguration does not contain user defined path -> fill with the configured path
					bundleManagerConfiguration.BundlePath = GetBundlePathFromPathService();
					WriteConfiguration(bundleManagerConfiguration);
				}
				// The folder is created on every call, including when the configuration already
				// exists, so a deleted folder is recreated.
				CreateDirectory(bundleManagerConfiguration.BundlePath);
				return;
			}
			var bundlePath = GetBundlePathFromPathService();
			var configurationSection = new BundleManagerConfigurationSection { BundlePath = bundlePath, IsBundlePathUserDefined = false, PackagePath = string.Empty };
			WriteConfiguration(configurationSection);
			CreateDirectory(configurationSection.BundlePath);
		}

		private void CreateDirectory(string directoryPath)
		{
			// A failing directory creation is only logged. The configuration is still written, so
			// the option page can load and the user can pick another path.
			try {
				fileSystemAccess.CreateDirectory(directoryPath);
			}
			catch (Exception ex){
			    DebugLogger.WriteError(ex);
            }
		}

		private string GetBundlePathFromPathService()
		{
            // If no path is registered under the bundle identifier, the fallback is a subfolder of
            // that name under the UserData path.
            return pathService.GetPath(Constants.UpdateBundlesPathIdentifier, Path.Combine(pathService.GetPath("UserData"), Constants.UpdateBundlesPathIdentifier));
        }

		private void WriteConfiguration([NotNull] BundleManagerConfigurationSection bundleConfiguration)
		{
			configurationService.WriteConfiguration(BundleManagerConfigurationSection.SectionName, bundleConfiguration);
		}
	}
}
