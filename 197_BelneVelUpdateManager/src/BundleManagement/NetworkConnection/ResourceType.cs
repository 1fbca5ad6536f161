/*
 * Resource type enumeration with a single member, Disk, valued one.
 */
namespace BelneVel.UpdateManager.BundleManagement.NetworkConnection
{
    public enum ResourceType
    {
        Disk = 0x00000001
    }
}
