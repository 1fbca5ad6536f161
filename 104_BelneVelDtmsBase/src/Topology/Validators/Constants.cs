/*
 * Port name strings that the topology port validators compare against each connection's partner
 * port name.
 */
namespace BelneVel.Dtms.Base.Topology.Validators
{
    internal static class Constants
    {
        public const string Port1 = "port-001";
        public const string Port2 = "port-002";
        public const string Port3 = "port-003";
        public const string Port4 = "port-004";
    }
}
