using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.MachinesCatalog;
using System.Collections.Generic;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Defines reference object to access kinematic machine instances.
    /// </summary>
    public interface IKinematicMachineReference
    {
        /// <summary>
        /// Gets the catalog version based on the smartDesigner data version.
        /// </summary>
        string CatalogVersion { get; }

        /// <summary>
        /// Gets the display name of the machine. Both strings are the same and in english.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets the localized display names of the machine.
        /// </summary>
        string[] AlternativeDisplayNames { get; }

        /// <summary>
        /// Gets the version of the machine defined by Quick System Start.
        /// </summary>
        string MachineVersion { get; }

        /// <summary>
        /// Gets name of machine.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the product informations related to the machine.
        /// </summary>
        MachineProductInformation ProductInformation { get; }

        /// <summary>
        /// Gets supported supply voltages of machine.
        /// </summary>
        SupplyVoltage[] SupportedSupplyVoltages { get; }

        /// <summary>
        /// Gets type of machine.
        /// </summary>
        KinematicTypeEnum Type { get; }

        /// <summary>
        /// Gets variants of the machine.
        /// </summary>
        IList<IKinematicMachineVariantReference> Variants { get; }

        /// <summary>
        /// Sets the alternative display names. The index in the parameter list defines the same index for GetAlternativeDisplayName().
        /// </summary>
        /// <param name="displayNames">Alternative display names</param>
        void SetAlternativeDisplayNames(params string[] displayNames);

        /// <summary>
        /// Gets the compatibility index of specified variant which also considers special orientations (floor, shelf, ceiling).
        /// </summary>
        /// <param name="variant">Variant of machine.</param>
        /// <param name="controllerGeneration">Controller generation.</param>
        /// <param name="firmwareType">Firmware type of controller.</param>
        /// <param name="firmwareVersion">Firmware version of controller.</param>
        /// <param name="supplyVoltage">Requested supply voltage.</param>
        /// <returns>Compatibility index. Highest value is the best match.</returns>
        int GetCompatibilityIndex(IKinematicMachineVariantReference variant, ControllerGenerationType controllerGeneration,
            ControllerFirmwareType firmwareType, string firmwareVersion, SupplyVoltage supplyVoltage);

        /// <summary>
        /// Gets the compatibility index for given variant and controller. Altough this method prefers
        /// variants with matching mounting posiion, you may want to use
        /// <see cref="GetCompatibilityIndex(IKinematicMachineVariantReference, ControllerGenerationType, ControllerFirmwareType, string, SupplyVoltage)"/>
        /// and specify a fixed mounting position (see <see cref="KinematicMachineSelectionMode.FixedMountingPosition"/>)
        /// instead in order to determine compatibility for special cases like robot on linear unit. 
        /// </summary>
        /// <param name="variant">Kinematic machine variant</param>
        /// <param name="controller">Device controller</param>
        /// <returns>Compatibility index. Highest value is the best match.</returns>
        int GetCompatibilityIndex(IKinematicMachineVariantReference variant, IDeviceController controller);

        /// <summary>
        /// Gets the icon of kinematic from an orion module.
        /// </summary>
        /// <typeparam name="T">Type of icon können detect UI or Gui icon type.</typeparam>
        /// <returns>Icon object.</returns>
        T GetIcon<T>() where T : class;

        /// <summary>
        /// Gets icon id for referencing within MADA.
        /// </summary>
        /// <returns>Identifier string for MADA icon.</returns>
        string GetIconId();

        /// <summary>
        /// Gets the images of kinematic from an orion module.
        /// </summary>
        /// <typeparam name="T">Type of images (DevExpress native type)</typeparam>
        /// <returns>List of WPF image ojects. Null if no image url is provided by orion.</returns>
        IList<T> GetImages<T>() where T : class;

        /// <summary>
        /// Gets instance of variant reference which fits stated controller properties.
        /// </summary>
        /// <param name="controllerGeneration">Controller generation.</param>
        /// <param name="firmwareType">Firmware type of controller.</param>
        /// <param name="firmwareVersion">Firmware version of controller.</param>
        /// <param name="supplyVoltage">Requested supply voltage.</param>
        /// <param name="selectionMode">Selection mode.</param>
        /// <returns>Variant of machine or null if no valid variant is found.</returns>
        IKinematicMachineVariantReference GetVariant(ControllerGenerationType controllerGeneration, ControllerFirmwareType firmwareType, string firmwareVersion,
            SupplyVoltage supplyVoltage, KinematicMachineSelectionMode selectionMode = KinematicMachineSelectionMode.Default);

        /// <summary>
        /// Gets instance of variant reference which fits stated device controller.
        /// </summary>
        /// <param name="controller">Controller instance.</param>
        /// <returns>Variant or null if no valid variant is found.</returns>
        IKinematicMachineVariantReference GetVariant(IDeviceController controller);

        /// <summary>
        /// Gets instances of variant reference which fits stated controller properties.
        /// </summary>
        /// <param name="controllerGeneration">Controller generation.</param>
        /// <param name="firmwareType">Firmware type of controller.</param>
        /// <param name="firmwareVersion">Firmware version of controller.</param>
        /// <param name="supplyVoltage">Requested supply voltage.</param>
        /// <param name="selectionMode">Selection mode.</param>
        /// <returns>Available variants of machine or empty list if no valid variant is found.</returns>
        IList<IKinematicMachineVariantReference> GetVariants(ControllerGenerationType controllerGeneration, ControllerFirmwareType firmwareType,
            string firmwareVersion, SupplyVoltage supplyVoltage, KinematicMachineSelectionMode selectionMode);

        /// <summary>
        /// Gets list of variants for device controller and it's assigned mounting position.
        /// </summary>
        /// <param name="controller">Device controller.</param>
        /// <returns>Available variants of machine or empty list if no valid variant is found.</returns>
        IList<IKinematicMachineVariantReference> GetVariants(IDeviceController controller);
    }
}
