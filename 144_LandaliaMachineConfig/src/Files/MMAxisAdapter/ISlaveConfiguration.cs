/*
 * Adds nullable slave axis settings to ISlaveParent's ID, slave list and recursive slave lookup;
 * null means not given.
 */
namespace Landalia.MachineConfig.Files.MMAxisAdapter
{
    public interface ISlaveConfiguration : ISlaveParent
    {
        double? PositionLag { get; }
        bool? Reversion { get; }
        string SlaveType { get; }
        double? SpeedLag { get; }
        double? Tensioning { get; }
        double? TorqueRatio { get; }
    }
}
