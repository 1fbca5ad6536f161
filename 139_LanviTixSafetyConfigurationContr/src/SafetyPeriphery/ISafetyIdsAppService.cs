/*
 * Reads and sets a controller's EtherCat and ProfiNet safety ids as uint; each setter has its own
 * like-named change event carrying PeripheryDataEventArgs.
 */
using System;

namespace LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery
{
    public interface ISafetyIdsAppService
    {
        event EventHandler<PeripheryDataEventArgs> SafetyIdEtherCatChanged;

        event EventHandler<PeripheryDataEventArgs> SafetyIdProfiNetChanged;

        ISafetyPeripherySafetyIdsDto GetSafetyIdsDto(string controllerId);

        void SetSafetyIdEtherCat(uint safetyId, string controllerId);

        void SetSafetyIdProfiNet(uint safetyId, string controllerId);
    }
}
