/*
 * Holds the fixed folder and keyword names used inside option packages, together with lists
 * grouped from them. The lists are iterator getters, so each read yields a fresh sequence in the
 * order shown, and callers cannot add to it.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    public static class OptionPackageFolderNames
    {
        /// <summary>
        /// Values are exact folder names, some containing spaces like this one, so they must be
        /// used unchanged as path segments.
        /// </summary>
        public const string CpcCertificates = "CPC Certificates";

        public const string DeviceDescriptions = "DeviceDescriptions";

        public const string DeviceIcons = "DeviceIcons";
        
        public const string DocumentationSpecialFolder = "DOC";

        public const string DriveLetterC = "C";

        public const string DriveLetterD = "D";

        public const string Drivers = "Drivers";

        public const string ESI = "ESI";

        public const string EthernetIPEDS = "EthernetIP EDS";

        public const string ExternalTools = "ExternalTools";

        public const string FDCML = "FDCML";

        public const string GSD = "GSD";

        public const string GSDML = "GSDML";

        public const string Help = "Help";

        public const string Install = "Install";

        public const string InstallationDirectory = "InstallationDirectory";

        public const string KDML = "KDML";

        public const string KrcSetup = "KrcSetup";

        public const string Kxr = "Kxr";

        public const string LicenseSpecialFolder = "LICENSE";

        public const string OptionCatalogRoot = "Option";

        public const string Registry = "Registry";

        public const string SmartHmiPlugin = "SmartHMI";

        public const string Templates = "Templates";

        public const string Trace = "Trace";

        public const string Uninstall = "Uninstall";

        public const string UserFiles = "UserFiles";

        public const string UserTech = "UserTech";

        public const string WorkVisual = "WorkVisual";

        /// <summary>
        /// The folder name is the value, not the constant's name.
        /// </summary>
        public const string WorkVisualExtraFiles = "WoV-Extras";

        /// <summary>
        /// Lists the seven device description subfolders, each of which is also a constant above.
        /// </summary>
        public static IEnumerable<string> FixDeviceDescriptionSubFolders
        {
            get
            {
                yield return DeviceIcons;
                yield return ESI;
                yield return EthernetIPEDS;
                yield return FDCML;
                yield return GSD;
                yield return GSDML;
                yield return KDML;
            }
        }

        /// <summary>
        /// These two reserved names appear only as literals here, not as constants.
        /// </summary>
        public static IEnumerable<string> ReservedKeywordsFolderNames
        {
            get
            {
                yield return "KSS";
                yield return "VSS";
            }
        }

        /// <summary>
        /// Yields two entries, taken from the Install and Uninstall constants.
        /// </summary>
        [NotNull]
        public static IEnumerable<string> ValidRegistryRootDirectoryNames
        {
            get
            {
                yield return Install;
                yield return Uninstall;
            }
        }

        /// <summary>
        /// The drive entries are bare letters without a colon, followed by the
        /// InstallationDirectory placeholder name.
        /// </summary>
        [NotNull]
        public static IEnumerable<string> ValidUserFilesRootDirectoryNames
        {
            get
            {
                yield return DriveLetterC;
                yield return DriveLetterD;
                yield return InstallationDirectory;
            }
        }
    }
}
