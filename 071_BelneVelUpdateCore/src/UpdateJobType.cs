/*
 * Tells whether a job is an update or a package provisioning.
 */
namespace BelneVel.Update.Core
{
    public enum UpdateJobType
    {
        Update,
        PackageProvisioning
    }
}
