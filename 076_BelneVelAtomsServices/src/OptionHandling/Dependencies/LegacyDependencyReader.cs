/*
 * Reads legacy KRC version lists from an option package's .kop archive, located from the
 * configured root, the option name and "<name>.kop". The metadata path deserializes metadata.xml
 * into OptionData and returns its SupportedKrcVersion. The version.ini paths parse
 * krcsetup/version.ini and read a key from its Version section, falling back to an older key name.
 * A missing archive or missing metadata yields an empty string, and KopFileDependencyReader adds
 * no versions for an empty string.
 */
using System.IO;

using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IniParser;
using BelneVel.CoreUtil.IO;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.AtomsServices.OptionHandling.Dependencies
{
    public class LegacyDependencyReader : ILegacyDependencyReader
    {
        /// <summary>
        /// Root folder under which each option has its own subfolder holding the .kop file; it is
        /// not checked for null here.
        /// </summary>
        private readonly string kopFileLocations;

        public LegacyDependencyReader(string kopFileLocations)
        {
            this.kopFileLocations = kopFileLocations;
        }

        public string GetSupportedKrcVersionsFromMetadata(string kopFileName)
        {
            string kopFilePath = GetKopFilePath(kopFileName);

            if (string.IsNullOrEmpty(kopFilePath))
                return string.Empty;

            // The .kop file is read as a zip archive, and metadata.xml is an entry at its root.
            string metadataFileContent = ZipExtended.ReadZipEntryAsString(kopFilePath, "metadata.xml");

            if (string.IsNullOrEmpty(metadataFileContent))
                return string.Empty;

            OptionData optionData = DataContractSerializerHelper.DeserializeFromString<OptionData>(metadataFileContent);
            return optionData.SupportedKrcVersion;
        }

        public string GetSupportedKrcVersionsFromVersionIni(string kopFileName)
        {
            string kopFilePath = GetKopFilePath(kopFileName);

            if (string.IsNullOrEmpty(kopFilePath))
                return string.Empty;

            // The entry stream is disposed when the using block ends, after the ini has been
            // parsed from it. A null stream becomes a null IniFile and then an empty string.
            using (Stream versionIniStream = ZipExtended.ReadZipEntry(kopFilePath, "krcsetup/version.ini"))
            {
                IniFile versionIniFile = GetVersionIniFromStream(versionIniStream);
                return GetVersionIniEntry(versionIniFile, "SupportedKrcVersions", "RightKRCVersions");
            }
        }

        public string GetUnsupportedKrcVersionsFromVersionIni(string kopFileName)
        {
            string kopFilePath = GetKopFilePath(kopFileName);

            if (string.IsNullOrEmpty(kopFilePath))
                return string.Empty;

            using (Stream versionIniStream = ZipExtended.ReadZipEntry(kopFilePath, "krcsetup/version.ini"))
            {
                IniFile versionIniFile = GetVersionIniFromStream(versionIniStream);
                return GetVersionIniEntry(versionIniFile, "UnsupportedKrcVersions", "WrongKRCVersions");
            }
        }

        private static string GetVersionIniEntry(IniFile iniFile, string versionEntryName, string fallbackVersionEntryName)
        {
            if (iniFile == null)
                return string.Empty;

            IniFileSection versionSection = iniFile["Version"];
            string supportedVersions = versionSection[versionEntryName];

            // Check wrong entry for historic reasons
            string fallbackVersions = versionSection[fallbackVersionEntryName];
            // The primary key wins unless its value is null, so a present but empty primary entry
            // is returned and the fallback is ignored.
            return supportedVersions ?? fallbackVersions;
        }

        private static IniFile GetVersionIniFromStream(Stream versionIniStream)
        {
            if (versionIniStream == null)
                return null;

            // The reader is disposed only after IniFile.FromStream returns, so the whole file is
            // parsed first.
            using (IniFileReader iniFileReader = new IniFileReader(versionIniStream))
                return IniFile.FromStream(iniFileReader);
        }

        private string GetKopFilePath(string kopFileName)
        {
            // Example: root "Kop" and name "Opt" combine into Kop, Opt and Opt.kop. A path that
            // does not exist returns null, which each public method turns into an empty string.
            string kopFilePath = StringExtensions.PathCombine(new[] { kopFileLocations, kopFileName, $"{kopFileName}.kop" });
            return File.Exists(kopFilePath) ? kopFilePath : null;
        }
    }
}
