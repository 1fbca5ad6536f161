using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AFApplicationCore
{
	/// <summary>
	/// This class can be used to copy versioned configfiles without touching the binary files.
	/// The workflow:
	/// 1. Create a files to copy list
	/// 2. Create a checksum of the files to copy
	/// 3. Compare the checksum of section 2 with an config location checksum
	/// 4.a Equal checksums: do not copy files and do nothing
	/// 4.b Not equal checksums: copy the files and write a new checksum file
	/// </summary>
	public class ConfigurationHandling : IConfigurationFilesHandling
	{
		private string applicationStartupPath;
		private string configFilesLocation;
		private string applicationConfigFileName;
		private string configFileNamePattern;
		private string userConfigFile;
		private const string ChecksumExtension = ".checksum";

		/// <summary>
		/// Gets or sets the path where the configuration files of this versions are located.
		/// </summary>
		public virtual string ConfigFilesLocation
		{
			// Each path property falls back to the application-wide value while no explicit value
			// is set, so assigning null restores the default.
			get { return configFilesLocation ?? TheApplication.ApplicationConfigFilesLocation; }
			set { configFilesLocation = value; }
		}

		/// <summary>
		/// Gets the path where the versioned configurtion files of this application exist.
		/// </summary>
		public virtual string ConfigFileName
		{
			get { return applicationConfigFileName ?? TheApplication.ConfigFileName; }
			set { applicationConfigFileName = value; }
		}

		/// <summary>
		/// Gets the file where are the user settings are stored.
		/// </summary>
		public virtual string UserConfigFile
		{
			// Unlike the other properties the default is cached in the field on first read.
			get { return userConfigFile ?? (userConfigFile = Path.Combine(TheApplication.UserAppDataPath, @"user.config")); }
			set { userConfigFile = value; }
		}

		/// <summary>
		/// Gets a search pattern to enumerate config files.
		/// </summary>
		public virtual string ConfigFileNamePattern
		{
			get { return configFileNamePattern ?? TheApplication.ConfigFileNamesPattern; }
			set { configFileNamePattern = value; }
		}

		/// <summary>
		/// Gets the application start up path.
		/// </summary>
		public virtual string ApplicationStartupPath
		{
			get { return applicationStartupPath ?? TheApplication.ApplicationStartupPath; }
			set { applicationStartupPath = value; }
		}

		/// <summary>
		/// Copies the configuration files if a change has occured in the configfiles or in the checksum string.
		/// </summary>
		/// <param name="additionalFolders">Additional folders with config files to be copied.</param>
		/// <param name="forceCopy">Forces to compy all config files. This is needed if configfiles got to often changed during development.</param>
		/// <returns>True if files have been copied</returns>
		/// <exception cref="T:System.ArgumentNullException">argumentNullException is thrown when an argument passed to a method is invalid because it is null</exception>
	    public virtual bool CopyConfigFiles([NotNull] IEnumerable<string> additionalFolders, bool forceCopy)
		{
			if (additionalFolders == null) throw new ArgumentNullException("additionalFolders");

			// The list already contains the main config file, so the checksum and copy cover it as
			// well.
			var filesToCopy = GetFilesToCopy(additionalFolders);

			string checksum;
			string checksumInfo;
			CalculateSourceChecksum(filesToCopy, out checksum, out checksumInfo);

			if (!forceCopy)
			{
				// The checksum itself is the file name of the marker, so any change in the source
				// set of paths or contents yields a different name that is not present yet.
				var fileCopyRequired = CopyRequired(checksum, ConfigFilesLocation);

				if (!fileCopyRequired)
				{
					return false;
				}
			}

			// delete old, fail save
		    DirectoryExtended.DeleteFailSafe(ConfigFilesLocation, true);

			// Needed because the fail-safe delete may remove the folder, or the folder may never
			// have existed.
			if (!Directory.Exists(ConfigFilesLocation))
			{
				Directory.CreateDirectory(ConfigFilesLocation);
			}

			foreach (var copyFile in filesToCopy)
			{
				// Copy without overwrite: duplicate destination names would throw here, which
				// GetFilesToCopy prevents for additional folders only.
				File.Copy(copyFile.SourceFilePath, copyFile.DestinationFilePath);
			}

			// Written last, so an interrupted copy leaves no marker and the next start copies
			// again.
			WriteChecksumFile(checksum, checksumInfo, ConfigFilesLocation);
			return true;
		}

		private IList<CopyFile> GetFilesToCopy(IEnumerable<string> additionalFolders)
		{
			var filesToCopy = new List<CopyFile>();

			foreach (var file in GetFiles(ApplicationStartupPath))
			{
				var destinationPath = GetDestinationPath(file);
				filesToCopy.Add(new CopyFile(file, destinationPath));
			}

			// deal with .bak workarounding
			var configFile = Path.Combine(ApplicationStartupPath, ConfigFileName);
			// A ".bak" copy of the main config, when present, is used as the source instead of the
			// config itself, always under the config's own name.
			if (File.Exists(configFile + @".bak"))
			{
				filesToCopy.Add(new CopyFile(configFile + @".bak",
					Path.Combine(ConfigFilesLocation, configFile.GetName())));
			}
			else
			{
				filesToCopy.Add(new CopyFile(configFile,
					Path.Combine(ConfigFilesLocation, configFile.GetName())));
			}

			foreach (var additionalFolder in additionalFolders)
			{
				foreach (var file in GetFiles(additionalFolder))
				{
					var sourceName = file.GetName();
					// Compares against destination names already planned, case-insensitively, so
					// the same file in two places is rejected rather than silently overwritten.
					var existingFile = filesToCopy.FirstOrDefault(c => sourceName.Equals(c.DestinationFileName, StringComparison.OrdinalIgnoreCase));

					if (existingFile != null)
					{
						throw new InvalidOperationException("File '" + sourceName + "' is present twice on the system and can only exist in a single copy, check files in folders '" + Path.GetDirectoryName(file) + "' and '" + Path.GetDirectoryName(existingFile.SourceFilePath) + "' and remove one of them.");
					}

					var destinationPath = GetDestinationPath(file);
					filesToCopy.Add(new CopyFile(file, destinationPath));
				}
			}

			return filesToCopy;
		}

		/// <summary>
		/// Enumerates files into the source directory by the config file name patter.
		/// </summary>
		/// <param name="directory">Directory to enumerate config files.</param>
		/// <returns>Files in source directory with matching pattern.</returns>
		protected virtual IEnumerable<string> GetFiles(string directory)
		{
			return Directory.GetFiles(directory, ConfigFileNamePattern);
		}

		/// <summary>
		/// Gets the destination path for a config file.
		/// </summary>
		/// <param name="source">Path to soure file.</param>
		/// <returns>Destination path for source file</returns>
		private string GetDestinationPath(string source)
		{
			var fileName = source.GetName();

			// Files named like "Tool.exe.Extra.config" get their prefix up to ".exe" replaced;
			// with ConfigFileName "App.exe.config" the result is "App.exe.Extra.config".
			if (!fileName.StartsWith(ConfigFileName, StringComparison.CurrentCultureIgnoreCase))
			{
				var i = fileName.IndexOf(@".exe", StringComparison.CurrentCultureIgnoreCase);

				// Only a match after position 0 is renamed; a name starting with ".exe" is kept as
				// is.
				if (i > 0)
				{
					fileName = ConfigFileName.Replace(@".config", string.Empty) + fileName.Remove(0, i + 4);
				}
			}

			return Path.Combine(ConfigFilesLocation, fileName);
		}

		private static void CalculateSourceChecksum(IEnumerable<CopyFile> filesToCopy, out string checksum, out string checksumInfo)
		{
			var sourceBuilder = new StringBuilder();
			// Sorted so the checksum does not depend on enumeration order; paths are lowercased so
			// case differences in paths do not change it.
			foreach (var file in filesToCopy.OrderBy(f => f.SourceFilePath))
			{
				sourceBuilder.Append(file.SourceFilePath.ToLowerInvariant());
				sourceBuilder.Append(@" ");
				// Reading SourceChecksum hashes each file's content, so the combined hash changes
				// when any file changes.
				sourceBuilder.AppendLine(file.SourceChecksum);
			}

			checksumInfo = sourceBuilder.ToString();
			checksum = GetMd5Hash(checksumInfo);
		}

		private static string GetMd5Hash(string value)
		{
			using (var md5 = new MD5CryptoServiceProvider())
			{
				var arrHash = md5.ComputeHash(Encoding.UTF8.GetBytes(value));

				var strBuilder = new StringBuilder();
				foreach (var b in arrHash)
				{
					// Two lowercase hex digits per byte give a 32 character string for the 16 byte
					// MD5 hash.
					strBuilder.Append(b.ToString(@"x2"));
				}

				return strBuilder.ToString();
			}
		}

		private static bool CopyRequired(string checksum, string configFilesTarget)
		{
			var exists = File.Exists(Path.Combine(configFilesTarget, checksum + ChecksumExtension));

			return !exists;
		}

		private static void WriteChecksumFile(string checksum, string checksumInfo, string configFilesTarget)
		{
			using (var writer = new StreamWriter(Path.Combine(configFilesTarget, checksum + ChecksumExtension), false))
			{
				writer.Write(checksumInfo);
			}
		}

		private class CopyFile
		{
			private string sourceChecksum;

			public CopyFile(string sourceFilePath, string destinationFilePath)
			{
				sourceChecksum = null;
				SourceFilePath = sourceFilePath;
				DestinationFilePath = destinationFilePath;
				DestinationFileName = destinationFilePath.GetName();
			}

			public string SourceFilePath { get; private set; }

			/// <summary>
			/// File content hash is computed lazily once per CopyFile.
			/// </summary>
			public string SourceChecksum { get { return sourceChecksum ?? (sourceChecksum = SourceFilePath.GetMd5Hash()); } }

			public string DestinationFilePath { get; private set; }

			public string DestinationFileName { get; private set; }

			public override string ToString()
			{
				return @"SourceFilePath: " + SourceFilePath + @", DestinationFilePath: " + DestinationFilePath;
			}
		}
	}
}
