/*
 * The two kinds of bundle file: package and job.
 */
namespace BelneVel.UpdateManager.BundleManagement.Model
{
    public enum BundleExtension
    {
        Package,

        Job
    }
}
