/*
 * Holds eight online command identifiers, each equal to its field name without the "Identifier"
 * suffix. They are static readonly fields, not constants, so referencing assemblies read the value
 * at run time instead of compiling it in.
 */
namespace LanviTix.ProgrammingCore.Online
{
    public static class OnlineCommands
    {
        public static readonly string DeployProjectCommandIdentifier = "DeployProjectCommand";

        public static readonly string DownloadActiveProgramToProjectCommandIdentifier = "DownloadActiveProgramToProjectCommand";

        public static readonly string DownloadFilesFromControllerToProjectCommandIdentifier = "DownloadFilesFromControllerToProjectCommand";

        public static readonly string DownloadSelectionToProjectCommandIdentifier = "DownloadSelectionToProjectCommand";

        public static readonly string RefreshProgramsCommandIdentifier = "RefreshProgramsCommand";

        public static readonly string UploadActiveProgramFromProjectCommandIdentifier = "UploadActiveProgramFromProjectCommand";

        public static readonly string UploadFilesFromProjectCommandIdentifier = "UploadFilesFromProjectCommand";

        public static readonly string UploadSelectionFromProjectCommandIdentifier = "UploadSelectionFromProjectCommand";
    }
}
