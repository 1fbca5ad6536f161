/*
 * Int switch with two named states: zero off and one on.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// In MediaRedundancyManagerParameters
    /// </summary>
    public enum MediaRedundancyManagerCheckType
    {
        Off = 0,
        On = 1
    }
}
