using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace BelneVel.AFApplicationCore
{
	/// <summary>
	/// Allows the import of an old configuration to follow update scenarios. It is looked for an existing configuration
	/// and if not found looks for the configuration from a previous version. The last version found will be taken to follow
	/// update scenarios.
	/// </summary>
	public class ConfigImporter
	{
		private const string userConfig = "user.config";
		private readonly string userAppDataPath;
		private readonly TraceSource traceSource;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="userAppDataPath">Path of the user application data folder for the current version.</param>
		/// <param name="traceSource">TraceSource to trace the operation at the start up.</param>
		public ConfigImporter(string userAppDataPath, TraceSource traceSource)
		{
			this.userAppDataPath = userAppDataPath;
			this.traceSource = traceSource;
		}

		/// <summary>
		/// Import a user.config from a possibly found pervious installation
		/// </summary>
		public void ImportOldConfig()
		{
			// The level is raised so the information trace below is emitted even when the switch
			// is configured quieter; finally restores it on every path that enters the try.
			var originalLevel = traceSource.Switch.Level;
			traceSource.Switch.Level |= SourceLevels.Information;

			// The user data folder is expected to be a version-named folder, for example
			// "...\3.4", whose siblings hold earlier versions.
			var parentPath = Path.GetDirectoryName(userAppDataPath);
			if (string.IsNullOrEmpty(parentPath))
			{
				// These early returns happen before the try, so the raised trace level stays
				// raised on these paths.
				return;
			}

			var currentConfigFile = Path.Combine(userAppDataPath, userConfig);
			// An existing current user.config is never overwritten; import only fills an empty
			// slot.
			if (File.Exists(currentConfigFile))
			{
				return;
			}

			try
			{
				traceSource.TraceInformation("No user.config found. Trying to recover config from previous installation");

				var folderName = Path.GetFileName(userAppDataPath);
				if (string.IsNullOrEmpty(folderName))
				{
					return;
				}

				// Throws if the folder name is not a parsable version; the catch below only traces
				// it and import is skipped.
				var currentVersion = new Version(folderName);
				Version previousVersion = null;

				foreach (var directory in Directory.GetDirectories(parentPath))
				{
					folderName = Path.GetFileName(directory);
					// The unescaped dot matches any character, so a name such as "3x4" also passes
					// and then fails in new Version, which ends the whole scan through the catch.
					if (!string.IsNullOrEmpty(folderName) && new Regex(@"^\d+.\d+$").Match(folderName).Success)
					{
						var version = new Version(folderName);
						// Keeps the newest version strictly older than the current one; with
						// "2.9", "3.1" and current "3.4" the pick is "3.1".
						if (version < currentVersion && (previousVersion == null || version > previousVersion))
						{
							previousVersion = version;
						}
					}
				}

				if (previousVersion == null)
				{
					return;
				}

				// Version.ToString() reproduces the two-part name, so "3.1" maps back to the
				// folder it was read from.
				var previousFolder = Path.Combine(parentPath, previousVersion.ToString());
				var previousConfigFile = Path.Combine(previousFolder, userConfig);
				if (File.Exists(previousConfigFile))
				{
					// Copy without overwrite; it cannot collide because the target was checked to
					// be absent above.
					File.Copy(previousConfigFile, currentConfigFile);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}
			finally
			{
				traceSource.Switch.Level = originalLevel;
			}
		}
	}
}
