/*
 * Read-only I&M2 data: an installation date string and an IM2Supported flag.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse
{
    public interface IIdentificationAndMaintenance2Data
    {
        bool IM2Supported { get; }
        string InstallationDate { get; }
    }
}
