/*
 * Ushort module state codes 0 to 3, from NoModule to SubstituteModule.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum ModuleState : ushort
    {
        NoModule = 0,
        WrongModule = 1,
        ProperModule = 2,
        SubstituteModule = 3
    }
}
