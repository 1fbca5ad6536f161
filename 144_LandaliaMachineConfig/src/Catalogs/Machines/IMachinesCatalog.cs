using Landalia.MachineConfig.Catalogs.Supply;
using Landalia.MachineConfig.Model;
using System.Collections.Generic;
using System.IO.Compression;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    /// <summary>
    /// Read access to machines, with the files and supply catalogs exposed alongside them.
    /// </summary>
    public interface IMachinesCatalog : ICatalog
    {
        IFilesCatalog FilesCatalog { get; }

        ISupplyCatalog SupplyCatalog { get; }

        /// <summary>
        /// Returns MachineInformation entries rather than full Machine messages.
        /// </summary>
        IEnumerable<MachineInformation> GetAllMachines();

        Machine GetMachine(string name);

        Machine GetMachine(string name, bool includeResources);


        /// <summary>
        /// Gets the machine variant with the specified name, without including resources. Only exact matches.
        /// </summary>
        /// <param name="name">The machine name.</param>
        /// <param name="controllerGeneration">The controller generation.</param>
        /// <param name="firmwareType">Type of the firmware.</param>
        /// <param name="firmwareVersion">The firmware version.</param>
        /// <param name="supplyVoltage">The supply voltage.</param>
        MachineVariant GetVariant(string name, ControllerGeneration controllerGeneration, FirmwareType firmwareType,
            string firmwareVersion, SupplyVoltage supplyVoltage);


        /// <summary>
        /// Gets the machine variant with the specified name, including resources.
        /// </summary>
        /// <param name="name">The machine name.</param>
        /// <param name="controllerGeneration">The controller generation.</param>
        /// <param name="firmwareType">Type of the firmware.</param>
        /// <param name="firmwareVersion">The firmware version.</param>
        /// <param name="supplyVoltage">The supply voltage.</param>
        /// <param name="includeResources">if set to <c>true</c> is included resources.</param>
        MachineVariant GetVariant(string name, ControllerGeneration controllerGeneration, FirmwareType firmwareType, string firmwareVersion, SupplyVoltage supplyVoltage, bool includeResources);
    }
}
