/*
 * Read-only I&M4 data: a signature string and an IM4Supported flag.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse
{
    public interface IIdentificationAndMaintenance4Data
    {
        bool IM4Supported { get; }
        string Signature { get; }
    }
}
