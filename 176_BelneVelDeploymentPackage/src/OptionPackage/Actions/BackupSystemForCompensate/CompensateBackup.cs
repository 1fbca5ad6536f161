/*
 * Pairs a file's original path with the path of its saved backup copy.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.Actions.BackupSystemForCompensate
{
    internal class CompensateBackup
    {
        internal string BackupFullPath { get; set; }

        internal string TargetFullPath { get; set; }
    }
}
