/*
 * Read-only I&M3 data: a description string and an IM3Supported flag.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse
{
    public interface IIdentificationAndMaintenance3Data
    {
        string Description { get; }
        bool IM3Supported { get; }
    }
}
