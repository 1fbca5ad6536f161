/*
 * Returns a controller's Cip safety DTO, which holds a checksum and a timestamp.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery
{
    public interface ICipSafetyAppService
    {
        ISafetyPeripheryCipSafetyDto GetCipSafetyDto(string controllerId);
    }
}
