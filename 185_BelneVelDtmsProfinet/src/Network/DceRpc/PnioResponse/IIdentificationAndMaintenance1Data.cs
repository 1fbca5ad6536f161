/*
 * Read-only I&M1 fields: function and location strings and an IM1Supported flag.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse
{
    public interface IIdentificationAndMaintenance1Data
    {
        string Function { get; }
        bool IM1Supported { get; }
        string Location { get; }
    }
}
