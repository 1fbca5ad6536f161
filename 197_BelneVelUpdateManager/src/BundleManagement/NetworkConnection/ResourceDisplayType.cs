/*
 * Resource display type enumeration with a single member, Share, valued 3.
 */
namespace BelneVel.UpdateManager.BundleManagement.NetworkConnection
{
    public enum ResourceDisplayType
    {
        Share = 3
    }
}
