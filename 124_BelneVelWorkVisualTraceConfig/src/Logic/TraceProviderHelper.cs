using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.Contracts.DeviceInfo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;

namespace BelneVel.WorkVisual.Trace.Config.Logic
{
	/// <summary>
	/// Static class that helps determining contents of trace provider directories and file names
	/// </summary>
	public static class TraceProviderHelper
	{
		/// <summary>
		/// Retrieves collection of matching files
		/// </summary>
		/// <param name="fileNames">List of file names to be checked</param>
		/// <param name="controllerVersion">Version to match</param>
		/// <returns>List of matching files</returns>
		public static IEnumerable<string> GetMatchingFiles(IEnumerable<string> fileNames, string controllerVersion)
		{
			if (fileNames == null)
			{
				throw new ArgumentNullException(nameof(fileNames));
			}

			if (controllerVersion == null)
			{
				throw new ArgumentNullException(nameof(controllerVersion));
			}

			if (controllerVersion == string.Empty)
			{
				throw new ArgumentException($@"{nameof(controllerVersion)} must not be empty.");
			}

			var versionDictionary = new Dictionary<string, Tuple<Version, string>>();
			// The target is widened to revision int.MaxValue, so any revision of the same
			// major.minor.build is accepted. For example, "8.6.2" allows 8.6.0.x through 8.6.2.x
			// but not 8.6.3.0.
			var maxRevision = BuildMaxRevisionVersion(controllerVersion);

			foreach (var fileName in fileNames.OrderBy(x => x).ToList())
			{
				// The first path segment is taken as the version folder; both separator styles are
				// handled.
				var sections = fileName.Split(fileName.Contains("/") ? '/' : '\\');
				var version = GetVersion(sections.FirstOrDefault());
				var profile = Path.GetFileName(fileName);

				// filter out all irrelevant directories
				if (version == null || maxRevision.Major != version.Major || maxRevision.Minor != version.Minor || version > maxRevision)
				{
					continue;
				}

				// filter out duplicates with higher revision
				if (!versionDictionary.ContainsKey(profile) || versionDictionary[profile].Item1 <= version)
				{
					versionDictionary[profile] = Tuple.Create(version, fileName);
				}
			}

			return versionDictionary.Select(x => x.Value.Item2);
		}

		/// <summary>
		/// Retrieves schema file path for Zip files
		/// </summary>
		/// <param name="controllerVersion">Controller version to match</param>
		/// <param name="schemaFileName">Name of file to match for</param>
		/// <param name="zipFileFullPath">Zip file path</param>
		public static string GetRelevantSchemaFilePath(string zipFileFullPath, string controllerVersion, string schemaFileName)
		{
			if (zipFileFullPath == null)
			{
				throw new ArgumentNullException(nameof(zipFileFullPath));
			}

			if (zipFileFullPath == string.Empty)
			{
				throw new ArgumentException($@"{nameof(zipFileFullPath)} must not be empty.");
			}

			if (controllerVersion == null)
			{
				throw new ArgumentNullException(nameof(controllerVersion));
			}

			if (controllerVersion == string.Empty)
			{
				throw new ArgumentException($@"{nameof(controllerVersion)} must not be empty.");
			}

			if (schemaFileName == null)
			{
				throw new ArgumentNullException(nameof(schemaFileName));
			}

			if (schemaFileName == string.Empty)
			{
				throw new ArgumentException($@"{nameof(schemaFileName)} must not be empty.");
			}

			// open zip file
			using (var fileStream = new FileStream(zipFileFullPath, FileMode.Open, FileAccess.Read))
			{
				using (var zipFile = ZipFile.Read(fileStream))
				{
					// load schema from last directory (high revision)
					return GetMatchingFiles(zipFile.EntryFileNames.Where(x => x.EndsWith(schemaFileName)).OrderBy(x => x), controllerVersion).OrderByDescending(x => x).FirstOrDefault() ?? string.Empty;
				}
			}
		}

		/// <summary>
		/// Retrieves version of string. return null if invalid
		/// </summary>
		/// <param name="version">Version as string</param>
		public static Version GetVersion(string version)
		{
			if (string.IsNullOrEmpty(version))
			{
				return null;
			}

			try
			{
				// Strings that Version cannot parse, including single numbers such as "8", return
				// null instead of throwing.
				return new Version(version).NormalizeVersion();
			}
			catch (ArgumentException)
			{
				return null;
			}
			catch (FormatException)
			{
				return null;
			}
		}

		public static XmlSchemaSet CreateXmlSchemaSet([NotNull] ZipEntry schemaZipEntry)
		{
			if (schemaZipEntry == null)
			{
				throw new ArgumentNullException(nameof(schemaZipEntry));
			}

			var xmlSchemaSet = new XmlSchemaSet();
			using (Stream unzippedEntryStream = new MemoryStream())
			{
				schemaZipEntry.Extract(unzippedEntryStream);
				// Extract leaves the stream at its end; the stream must be rewound before the
				// reader parses it.
				unzippedEntryStream.Position = 0;

				using (var schemaReader = XmlReader.Create(unzippedEntryStream))
				{
					// A null target namespace means the schema's own targetNamespace is used.
					xmlSchemaSet.Add(null, schemaReader);
				}
			}

			return xmlSchemaSet;
		}

		public static string BuildFeatureZipFilePathForControllerType(ControllerType controllerType, string dataDirectoryPath)
		{
			switch(controllerType)
			{
				case ControllerType.Kss:
					return Path.Combine(dataDirectoryPath, @"TraceFeatureFiles.zip");
				case ControllerType.Vss:
					return Path.Combine(dataDirectoryPath, @"TraceFeatureFilesVSS.zip");
				default:
					throw new InvalidOperationException("controllerType must be KSS or VSS");
			}
		}

		private static Version BuildMaxRevisionVersion(string controllerVersion)
		{
			// Unlike GetVersion, this throws on an unparsable controllerVersion.
			var version = new Version(controllerVersion).NormalizeVersion();
			return new Version(version.Major, version.Minor, version.Build, int.MaxValue);
		}
	}
}
