/*
 * How a device is chosen: by discovery, by manual entry, or not yet known.
 */
namespace BelneVel.Vrp.DeviceSelection
{
    public enum DeviceSelectionMode
    {
        Unknown,
        Discovery,
        Manual,
    }
}
