/*
 * Extends IMachineCatalog and IDisposable, so a handler should be disposed after use. It offers
 * machine lookup by name, a list of all machines and a variant lookup, and exposes the catalog
 * format plus supply and files catalogs.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    using AtomsServices.DeviceControllerServices;
    using Landalia.MachineConfig.Catalogs;
    using Landalia.MachineConfig.Catalogs.Supply;
    using KrcTypes;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Describes the MADA catalog structure and provides the needed handling for accessing .XMLU files
    /// </summary>
    public interface IMachinesCatalogHandler : IDisposable, IMachineCatalog
    {
        MachineCatalogFormat CatalogFormat { get; }
        ISupplyCatalog SupplyCatalog { get; }
        IFilesCatalog FilesCatalog { get; }

        IKinematicMachineReference GetMachine(string name);

        IEnumerable<IKinematicMachineReference> GetMachines();

        /// <summary>
        /// A variant is selected by name together with controller generation, firmware type,
        /// firmware version string and supply voltage.
        /// </summary>
        IKinematicMachineVariantReference GetMachineVariant(string name,
            ControllerGenerationType controllerGeneration,
            ControllerFirmwareType firmwareType,
            string firmwareVersion,
            SupplyVoltage supplyVoltage);
    }
}
