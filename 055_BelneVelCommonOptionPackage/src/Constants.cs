using System;

namespace BelneVel.Common.OptionPackage
{
    /// <summary>
    /// Class containing all constants which can be used for the packaging of an option.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Root element of the OptionDescription.xml file for GSCommDD Communication.
        /// </summary>
        internal const string OptionDescriptionRoot = "Option";

        /// <summary>
        /// Name of the file containing the KRC Version including its path component.
        /// </summary>
        internal const string KrcSetupVersionIni = @"KRCSetup\Version.ini";

        /// <summary>
        /// Schema version an option package is saved with; the one the installer reads.
        /// </summary>
        internal static Version ActualOptionPackageSchemaVersion => DeploymentPackage.OptionPackage.Dependencies.Constants.ActualOptionPackageSchemaVersion;

        /// <summary>
        /// Relative path from the external file repository root where files that should be packaged in to the option are stored.
        /// </summary>
        internal const string RelativeExternalFilePath = @"INTERNAT\KRCSETUP\KRC\ROBOTER\KRC";

        /// <summary>
        /// The minimal version an option package needs to be in order to move the files to the ROBOTER\KRC folder.
        /// </summary>
        internal static readonly Version MinMoveFilesToOptionVersion = new Version(1, 1, 0, 0);

        /// <summary>
        /// ACZ filename for the catalog package of CameraCalibration SMARTs.
        /// </summary>
        internal const string CatalogPath = "Catalog.acz";

        /// <summary>
        /// File name for the setup.exe the package is installed with.
        /// </summary>
        internal const string SetupExe = "Setup.exe";

        /// <summary>
        /// Token prefix in header comment which specifies the date/time when files were last modified.
        /// </summary>
        internal const string HeaderDate = "# Date = ";

        /// <summary>
        /// Heading for the catalog file list.
        /// </summary>
        internal const string CatalogFiles = "# Catalog files";

        /// <summary>
        /// Default robot controller version which is used if it can not be determined.
        /// </summary>
        public static string DefaultKrcVersion { get { return "8.5,8.6"; } }

        /// <summary>
        /// Default WorkVisual version which is used if it can not be determined.
        /// </summary>
        public static string DefaultWorkVisualVersion { get { return "5.0,6.0"; } }

        /// <summary>
        /// Root folder containing the data files as stored in the external file repository.
        /// </summary>
        public static string DataRootInExternalFilesRepository { get { return @"Data"; } }

        /// <summary>
        /// Relative path for the KrcFolder from the root.
        /// </summary>
        public static string RelativeKrcFolderPath
        {
            // The Roboter and Template paths below are built on this one, so a change here moves
            // them too.
            get { return @"INTERNAT\KRCSETUP\KRC"; }
        }

        /// <summary>
        /// Relative path for the Roboter Folder path from the root.
        /// </summary>
        public static string RelativeRoboterFolderPath
        {
            // Gives "INTERNAT\KRCSETUP\KRC\ROBOTER".
            get { return RelativeKrcFolderPath + "\\ROBOTER"; }
        }

        /// <summary>
        /// Relative path for the Template Folder path from the root.
        /// </summary>
        public static string RelativeTemplateFolderPath
        {
            // Gives "INTERNAT\KRCSETUP\KRC\ROBOTER\TEMPLATE".
            get { return RelativeRoboterFolderPath + "\\TEMPLATE"; }
        }

        /// <summary>
        /// The KRC directory path (hard coded from KRC).
        /// </summary>
        public static string KrcDirectory
        {
            get { return @"C:\KRC"; }
        }

        /// <summary>
        /// Gets the krc root path.
        /// </summary>
        /// <value>
        /// The krc root path.
        /// </value>
        public static string KrcRootPath
        {
            // A drive-style root like ConfigRootPath, not a Windows drive letter path like
            // KrcDirectory.
            get { return @"KRC:\"; }
        }

        /// <summary>
        /// Gets the config root path.
        /// </summary>
        /// <value>
        /// The config root path.
        /// </value>
        public static string ConfigRootPath
        {
            get { return @"Config:\"; }
        }
    }
}
