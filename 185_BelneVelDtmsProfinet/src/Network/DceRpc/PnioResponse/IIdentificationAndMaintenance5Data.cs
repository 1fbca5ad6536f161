/*
 * Read-only I&M5 data: an entry count and an IM5Supported flag.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse
{
    public interface IIdentificationAndMaintenance5Data
    {
        bool IM5Supported { get; }
        ushort NumberOfEntries { get; }
    }
}
