/*
 * Checks an option package archive, given by its path, for internal consistency, and tests
 * versions against dependency ranges. GetPackageConsistency reads metadata.xml and
 * KrcSetup/Version.ini from the archive, then compares display name, name and version between
 * them. It returns the first mismatch it finds. The out overload turns a consistent result into a
 * LandaliaOptionPackage. The static IsVersionValid turns a parsed dependency range into Version
 * bounds and compares the option version against them with its revision dropped; DependencyChecker
 * calls it once for each supported range.
 */
using System;
using System.IO;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.OptionPackage;

namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies
{
	public class ConsistencyChecker : IConsistencyChecker
	{
		/// <summary>
		/// Checks run in a fixed order and the first failure is returned: missing metadata, missing
		/// Version.ini, then display name, name and version mismatches. A metadata entry that
		/// exists but does not deserialize makes GetMetadata throw instead of returning an error
		/// value.
		/// </summary>
		public OptionPackageConsistencyErrors GetPackageConsistency(string pathToKopFile)
		{
			OptionData optionData = GetMetadata(pathToKopFile);
			if (optionData == null) return OptionPackageConsistencyErrors.MetaDataNotFound;

			VersionIni versionIni = GetVersioIni(pathToKopFile);
			if (versionIni == null) return OptionPackageConsistencyErrors.VersionIniNotFound;
			if (optionData.DisplayName != versionIni.OptionHmi) return OptionPackageConsistencyErrors.MetaDataDispNameDoesNotMatchVersionIniOptionHmi;
			if (optionData.Name != versionIni.Option) return OptionPackageConsistencyErrors.MetaDataNameDoesNotMatchVersionIniOption;
			if (optionData.Version != Contracts.Version.Parse(versionIni.FullVersion)) return OptionPackageConsistencyErrors.MetaDataVersionDoesNotVersionIniVersion;
			return OptionPackageConsistencyErrors.Consistent;
		}

		/// <summary>
		/// Any exception while building the bounds, such as a null or malformed MinimumVersion or
		/// MaximumVersion string, is logged and counted as not valid. A bad range therefore never
		/// matches.
		/// </summary>
		public static bool IsVersionValid(Version optionVersion, ParsedDependencyVersion dependencyVersion)
		{
			try
			{
				Version minimumVersion = new Version(dependencyVersion.MinimumVersion);
				Version maximumVersion = new Version(dependencyVersion.MaximumVersion);

				return IsVersionValid(optionVersion, minimumVersion, maximumVersion, dependencyVersion.MinimumIncluded, dependencyVersion.MaximumIncluded);
			}
			catch (Exception ex)
			{
				DebugLogger.WriteError(ex, "DependencyVersion is not valid");
				return false;
			}
		}

		private static bool IsVersionValid(Version optionVersion, Version minimumVersion, Version maximumVersion, bool minimumIncluded, bool maximumIncluded)
		{
			Version normalizedOptionVersion = optionVersion.NormalizeVersion();
			var shortenedOptionVersion = new Version(normalizedOptionVersion.Major, normalizedOptionVersion.Minor, normalizedOptionVersion.Build, 0);

			Version normalizedMinimumVersion = minimumVersion.NormalizeVersion();
			Version normalizedMaxmimumVersion = maximumVersion.NormalizeVersion();

			if (normalizedMinimumVersion != null)
			{
				if (minimumIncluded)
				{
					if (shortenedOptionVersion < normalizedMinimumVersion)
					{
						return false;
					}
				}
				else if (shortenedOptionVersion <= normalizedMinimumVersion)
				{
					return false;
				}
			}

			if (normalizedMaxmimumVersion != null)
			{
				if (maximumIncluded)
				{
					if (shortenedOptionVersion > normalizedMaxmimumVersion)
					{
						return false;
					}
				}
				else
				{
					if (shortenedOptionVersion >= normalizedMaxmimumVersion)
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Valid only for a consistent package, which is then returned read from its metadata.
		/// </summary>
		public ConsistencyResult GetPackageConsistency(string pathToKopFile, out LandaliaOptionPackage optionPackage)
		{
			// optionPackage stays null whenever Invalid is returned.
			optionPackage = null;
			if (this.GetPackageConsistency(pathToKopFile) != OptionPackageConsistencyErrors.Consistent) return ConsistencyResult.Invalid;
			// Metadata is read from the archive a second time to build the package, and Path is
			// set to the given archive path.
			optionPackage = new LandaliaOptionPackage(GetMetadata(pathToKopFile)) { Path = pathToKopFile };
			return ConsistencyResult.Valid;
		}

		private static OptionData GetMetadata(string pathToKopFile)
		{
			// A missing metadata.xml entry gives null, which the caller reports as
			// MetaDataNotFound after the warning is logged.
			string metaDataString = ZipExtended.ReadZipEntryAsString(pathToKopFile, "metadata.xml");
			if (metaDataString == null)
			{
				MessageLogger.WriteWarning("Online", null, "Could not read metadata from selected OptionPackage");
				return null;
			}

			OptionData optionData = DataContractSerializerHelper.DeserializeFromString<OptionData>(metaDataString);
			if (optionData == null)
			{
				throw new InvalidOperationException("Could not acquire metadata");
			}

			return optionData;
		}

		private static VersionIni GetVersioIni(string pathToKopFile)
		{
			// The entry stream is disposed after VersionIni.FromStream returns; a missing entry
			// yields null.
			using (Stream stream = ZipExtended.ReadZipEntry(pathToKopFile, "KrcSetup/Version.ini"))
			{
				if (stream == null)
				{
					return null;
				}

				return VersionIni.FromStream(stream, null);
			}
		}
	}
}
