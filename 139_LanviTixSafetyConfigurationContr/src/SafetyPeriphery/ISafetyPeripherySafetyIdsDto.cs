/*
 * EtherCat and ProfiNet safety ids, each with a flag telling whether that bus is active.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery
{
    public interface ISafetyPeripherySafetyIdsDto
    {
        bool EthercatIsActive { get; }

        uint EtherCatSafetyId { get; }

        bool ProfinetIsActive { get; }

        uint ProfiNetSafetyId { get; }
    }
}
