/*
 * Resource scope enumeration with a single member, GlobalNetwork, valued zero.
 */
namespace BelneVel.UpdateManager.BundleManagement.NetworkConnection
{
    public enum ResourceScope
    {
        GlobalNetwork = 0x00000000
    }
}
