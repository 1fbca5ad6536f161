/*
 * Checks that an option package archive is internally consistent by comparing the version in its
 * metadata.xml with the version in its KrcSetup/Version.ini. IsConsistent drives the check:
 * GetMetadata deserializes the metadata entry into OptionData, and GetVersionIni parses the ini
 * entry into a VersionIni that it keeps in a field for later calls. Both entries are read straight
 * from the archive path passed to the constructor.
 */
using System;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.IniParser;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    ///  Helper class for checks on a zip file which contains a .kop file with metadata.xml
    ///  and KrcSetup\Version.ini
    /// </summary>
    [Obsolete("Use ConsistencyChecker from BelneVel.OptionPackageLogic")]
    public class ConsistencyHelper
    {
        private readonly string pathToKopFile;
        private OptionData metadata;
        /// <summary>
        /// Set on the first GetVersionIni call and reused by every later call.
        /// </summary>
        private VersionIni versionIni;

        public ConsistencyHelper( string pathToKopFile )
        {
            this.pathToKopFile = pathToKopFile;
        }

        public bool IsConsistent()
        {
            // A missing metadata entry gives false, but content that deserializes to null makes
            // GetMetadata throw instead.
            var metadata = GetMetadata();
            if( metadata == null )
            {
                return false;
            }

            // The ini version comes from the FullVersion of the parsed VersionIni, whose Version
            // field has already had its leading V characters removed.
            var version = Contracts.Version.Parse( GetVersionIni().FullVersion );

            if( metadata.Version != version )
            {
                DebugLogger.WriteInfo(
                    "General",
                    $"The version {version} in the Version.ini is not equal to the version {metadata.Version} in the metadata file", 1 );
                return false;
            }

            return true;
        }

        private VersionIni GetVersionIni()
        {
            if( versionIni != null ) return versionIni;

            // Assigned before the entry is read, so a missing Version.ini still leaves an empty
            // VersionIni cached and later calls do not read the archive again.
            versionIni = new VersionIni();
            using( var stream = ZipExtended.ReadZipEntry( pathToKopFile, "KrcSetup/Version.ini" ) )
            {
                if( stream == null )
                    return versionIni;

                var iniFile = IniFile.FromStream( new IniFileReader( stream ) );
                var metaDataIni = iniFile["Version"];

                versionIni.Option = metaDataIni["Option"];
                // Leading 'V' characters are trimmed first, then leading 'v' characters, so "V1.2"
                // becomes "1.2"; a missing key stays null.
                versionIni.Version = metaDataIni["Version"] != null
                    ? metaDataIni["Version"].TrimStart( 'V' ).TrimStart( 'v' )
                    : null;
                versionIni.Build = metaDataIni["Build"];
                versionIni.Date = metaDataIni["Date"];

                return versionIni;
            }
        }

        private OptionData GetMetadata()
        {
            if( metadata != null ) return metadata;

            var metadataContent = ZipExtended.ReadZipEntryAsString( pathToKopFile, "metadata.xml" );

            if( metadataContent == null )
            {
                // The warning is logged and null is returned, which IsConsistent reports as false.
                MessageLogger.WriteWarning( "Online", null, "Could not read metadata from selected OptionPackage", null );
                return null;
            }

            var optionData = DataContractSerializerHelper.DeserializeFromString<OptionData>( metadataContent );

            if( optionData == null )
            {
                // Reached only when the entry was read but could not be turned into OptionData,
                // unlike the missing-entry case above, which returns null.
                throw new InvalidOperationException( "Could not acquire metadata" );
            }

            return optionData;
        }
    }
}
