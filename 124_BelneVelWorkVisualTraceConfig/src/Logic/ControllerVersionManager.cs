using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelneVel.WorkVisual.Trace.Config.Logic
{
	/// <summary>
	/// Manages the extraction of supported controller versions from the trace feature archives.
	/// </summary>
	public class ControllerVersionManager : IControllerVersionManager
	{
		private readonly IZipFileAccess zipFileAccess;

		/// <summary>
		/// Initial a new instance of <see cref="ControllerVersionManager"/>.
		/// </summary>
		public ControllerVersionManager(IZipFileAccess zipFileAccess)
		{
			this.zipFileAccess = zipFileAccess;
		}

		/// <summary>
		/// Determines the supported controller versions.
		/// </summary>
		/// <param name="featurePath">The path to the TraceFeatures</param>
		/// <param name="allSupportedControllerVersions">Dictionary containing the supported controller versions for each supported controller type (ex. 'KRC4' or 'VKRC4')</param>
		/// <returns> List of Controllers that are to be supported by Trace and are available in the workspace</returns>
		public IEnumerable<ControllerVersionAdapter> GetAvailableControllerVersions(string featurePath,
			IDictionary<string, IList<string>> allSupportedControllerVersions)
		{
			// Each controller version is added at most once; duplicates across controller types
			// are skipped via FirstOrDefaultEquivalentVersion.
			var supportedControllerVersions = new List<ControllerVersionAdapter>();
			if (allSupportedControllerVersions != null)
			{
				foreach (var supportedControllerType in allSupportedControllerVersions.Select(v => v.Key).ToList())
				{
					// Looks the entry up again case-insensitively, so of keys differing only in
					// case ("KRC4", "krc4") the first one found is used for each.
					var supportedControllerVersions2 = allSupportedControllerVersions.FirstOrDefault(v => v.Key.Equals(supportedControllerType, StringComparison.InvariantCultureIgnoreCase));
					// Keys starting with "krc" map to Kss and keys starting with "vkrc" map to
					// Vss; any other key, or a null version list, is skipped.
					if (TryGetValidVersion(supportedControllerVersions2, out var controllerType))
					{
						var zipFilePath = TraceProviderHelper.BuildFeatureZipFilePathForControllerType(controllerType, featurePath);
						// The archive is read once per controller type and the versions are
						// materialized, so they can be reused for every version checked below.
						var versionsInZip = GetVersionsFromZipDirectory(zipFilePath).ToList();

						foreach (var version in supportedControllerVersions2.Value)
						{
							var existingController = supportedControllerVersions.FirstOrDefaultEquivalentVersion(version, controllerType);

							if (existingController == null)
							{
								var bestMatchingVersion = TraceProviderHelper.GetVersion(version);
								if (bestMatchingVersion == null || bestMatchingVersion >= new Version(8, 2) && HasVersionBestMatchInMinorRange(versionsInZip, bestMatchingVersion))
								{
									supportedControllerVersions.Add(new ControllerVersionAdapter(controllerType, version));
								}
							}
						}
					}
				}
			}

			return supportedControllerVersions;
		}

		/// <summary>
		/// Returns all versions found in <paramref name="zipDirectoryPath"/>.
		/// </summary>
		/// <param name="zipDirectoryPath">The path to the feature data</param>
		/// <returns>All versions found in <paramref name="zipDirectoryPath"/>.</returns>
		public IEnumerable<Version> GetVersionsFromZipDirectory(string zipDirectoryPath)
		{
			if (string.IsNullOrEmpty(zipDirectoryPath))
			{
				throw new ArgumentNullException(nameof(zipDirectoryPath));
			}

			// The query is materialized inside the using block, so the archive is not touched after disposal.
			using (var zip = zipFileAccess.Read(zipDirectoryPath))
			{
				return zip.EntryFileNames.Select(Path.GetDirectoryName).Where(name => !string.IsNullOrEmpty(name) && Regex.IsMatch(name, @"^\d+\.\d+\.\d+.\d+$")).Distinct().Select(str => new Version(str)).ToList();
			}
		}

		/// <summary>
		/// Returns true if <paramref name="versions"/> has a version within the minor range of <paramref name="target"/>
		/// </summary>
		/// <param name="versions">The versions to check</param>
		/// <param name="target">The minor range to check</param>
		public bool HasVersionBestMatchInMinorRange(IEnumerable<Version> versions, Version target)
		{
			return versions != null && versions.Any(v => v.Minor == target.Minor && v.Build <= target.Build);
		}

		private static bool TryGetValidVersion(KeyValuePair<string, IList<string>> version, out ControllerType controllerType)
		{
			controllerType = ControllerType.Invalid;
			if (version.Key == null || version.Value == null)
			{
				return false;
			}

			if (version.Key.StartsWith("krc", StringComparison.OrdinalIgnoreCase))
			{
				controllerType = ControllerType.Kss;
			}

			// Checked after "krc" so "vkrc" keys end as Vss; "krc" never matches a "vkrc" key, so
			// the order only matters if the prefixes change.
			if (version.Key.StartsWith("vkrc", StringComparison.OrdinalIgnoreCase))
			{
				controllerType = ControllerType.Vss;
			}

			return controllerType != ControllerType.Invalid;
		}

		private static string ConvertCheckedControllerType(string type)
		{
			if (string.IsNullOrEmpty(type))
			{
				return type;
			}

			// "VKR C" is tested before "KR C" so a VKR prefix is not rewritten as KRC4.
			if (type.StartsWith("VKR C", StringComparison.OrdinalIgnoreCase))
			{
				return type.Replace("VKR C", "VKRC4");
			}

			if (type.StartsWith("KR C", StringComparison.OrdinalIgnoreCase))
			{
				return type.Replace("KR C", "KRC4");
			}

			return type;
		}
	}
}
