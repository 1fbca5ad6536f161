/*
 * Contract for reading safety devices: all of them, or one selected by its identifying keys.
 */
using Landalia.MachineConfig.Model;
using System.Collections.Generic;

namespace Landalia.MachineConfig.Catalogs.Components
{
    public interface IComponentsCatalog : ICatalog
    {
        IEnumerable<SafetyDevice> GetAllSafetyDevices();

        SafetyDevice GetSafetyDevice(int productCode, int vendorId, int occurrence, BusInstance busInstance);
    }
}
