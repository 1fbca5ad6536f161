/*
 * Shared string constants for option handling: a history node name, installation and archive path
 * fragments, and a format string for a reinstall history folder.
 */
namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    public static class OptionHandlingConstants
    {
        public static readonly string FileManipulationHistoriesNodeName = "FileManipulationHistories";

        public static readonly string KrcTechInstallationDirectory = "C:\\KRC_Option";

        public static readonly string ExternalFilesPartialKrcR1Prefix = "ExternalFiles\\KRC\\R1";

        public static readonly string ActionParameterKrcR1FolderPart = "KRC:\\R1";

        public static readonly string ArchiveFolderKrcR1PartialPath = "KRC\\R1";

        /// <summary>
        /// Composite format string whose {0} placeholder must be supplied when formatting; the
        /// verbatim literal keeps backslashes as written.
        /// </summary>
        public static readonly string UserFilesHistoryPathForReinstall = @"C:\KRC_OPTION\{0}\REINST";
    }
}
