/*
 * Switch option levels; the declaration order makes None < Dual < Quad, which PortValidator uses
 * with Max and >.
 */
namespace BelneVel.Dtms.Base.Topology.Validators
{
    internal enum EthernetOptionSwitch
    {
        None,
        Dual,
        Quad
    }
}
