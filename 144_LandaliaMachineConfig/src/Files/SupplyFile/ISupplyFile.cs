/*
 * Exposes a supply file's power, voltage and type values, plus its raw bytes through GetData.
 */
namespace Landalia.MachineConfig.Files.SupplyFile
{
    public interface ISupplyFile
    {
        int BallastPower { get; }
        string ClockingVoltage { get; }
        int PrimaryVoltage { get; }
        string Type { get; }

        byte[] GetData();
    }
}
