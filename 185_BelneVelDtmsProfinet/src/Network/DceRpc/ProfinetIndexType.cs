/*
 * Internal int code that tells a standard index (0) from a specific index (1).
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc
{
    enum ProfinetIndexType
    {
        Standard = 0,
        Specific = 1
    }
}
