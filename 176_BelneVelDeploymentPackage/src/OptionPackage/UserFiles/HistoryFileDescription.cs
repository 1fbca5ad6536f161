/*
 * Describes one user file to back up and whether it counts as deleted.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.UserFiles
{
    public class HistoryFileDescription
    {
        public bool IsDeletedFile { get; set; }

        public string SourceFilePath { get; set; }
    }
}
