/*
 * Kinematic categories of a machine; Unknown is the zero default.
 */
namespace Landalia.MachineConfig.Catalogs.Machines
{
    public enum MachineClass
    {
        Unknown,
        Robot,
        Delta,
        Scara,
        Portal
    }
}
