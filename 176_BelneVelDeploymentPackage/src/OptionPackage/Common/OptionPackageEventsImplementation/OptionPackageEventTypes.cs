/*
 * Event kinds raised while an option package is installed, updated or deleted.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.Common.OptionPackageEventsImplementation
{
    public enum OptionPackageEventTypes
    {
        Installing = 0,
        Installed = 1,
        Updating = 2,
        Deleting = 3,
        Deleted = 4,
        /// <summary>
        /// RemoveRequested and RemoveCompleted share the values of Deleting (3) and Deleted (4), so
        /// they are not separate cases.
        /// </summary>
        RemoveRequested = Deleting,
        RemoveCompleted = Deleted,
        Updating_Remove = 5
    }
}
