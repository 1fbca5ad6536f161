/*
 * Adds a device taken from a catalog to a controller. It is reached through extension methods on a
 * scripting controller or a scripting devices collection. Both entry points unwrap the underlying
 * IDeviceController and the container and pass them to AddDeviceToController. That method finds
 * the device by name, enforces the bus-structure rule and builds the I/O offset and device stack
 * launchers from DeviceImportParameters. AddActiveDeviceToController then runs the add command
 * and, for devices that carry their own catalog controller, merges that controller's configuration
 * into the target inside one object-store transaction. The added device comes back wrapped as a
 * scripting machine, robot or plain device.
 */
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using Landalia.WorkVisual.Scripting.Extensions;
using Landalia.WorkVisual.ScriptingComponent;
using Landalia.WorkVisual.ScriptingComponent.ScriptingObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.PartialProjectHandler;
using BelneVel.PartialProjectHandler.Contracts;
using BelneVel.PartialProjectHandler.IoOffset;
using BelneVel.PartialProjectHandler.IoOffset.ConflictItem;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Landalia.WorkVisual.Scripting.PartialProject
{
    public static class DeviceHandlingScriptingExtension
    {
        /// <summary>
        /// Uses DeviceImportParameters.Default: I/O start indexes are not shifted, conflicting
        /// connections are not overwritten, and device stack settings are assigned anew.
        /// </summary>
        public static IScriptingDevice AddDeviceFromCatalog(this IScriptingController controller, string catalogName, string deviceName)
        {
            return controller.AddDeviceFromCatalog(catalogName, deviceName, DeviceImportParameters.Default);
        }

        /// <summary>
        /// Imports the Device into the controller. The Device does not need to be contained in a partial project, it can be any Device in a catalog.
        /// </summary>
        public static IScriptingDevice AddDeviceFromCatalog(this IScriptingController controller, string catalogName, string deviceName, DeviceImportParameters importParameters)
        {
            // Both AddDeviceFromCatalog and AddFromCatalog end in the same private path; they
            // differ only in where the controller and container come from.
            var controllerOriginal = controller.GetOriginalObject<IDeviceController>();
            return AddDeviceToController(catalogName, deviceName, importParameters, controllerOriginal, controller.GetContainer());
        }

        /// <summary>
        /// Same defaults as the AddDeviceFromCatalog overload without parameters.
        /// </summary>
        public static IScriptingDevice AddFromCatalog(this IScriptingDevicesCollection devices, string catalogName, string deviceName)
        {
            return devices.AddFromCatalog(catalogName, deviceName, DeviceImportParameters.Default);
        }

        /// <summary>
        /// Imports the Device into the controller. The Device does not need to be contained in a partial project, it can be any Device in a catalog.
        /// </summary>
        public static IScriptingDevice AddFromCatalog(
            this IScriptingDevicesCollection devices,
            string catalogName,
            string deviceName,
            DeviceImportParameters importParameters)
        {
            var deviceController = devices.GetOriginalObject<IDeviceController>();
            return AddDeviceToController(catalogName, deviceName, importParameters, deviceController, devices.GetContainer());
        }

        /// <summary>
        /// Returns null when the add command reports no added device; otherwise it returns the
        /// added copy, after merging bus configuration when the catalog device had its own catalog
        /// controller.
        /// </summary>
        private static IActiveDevice AddActiveDeviceToController(
            IActiveDevice activeDevice,
            IDeviceController controller,
            IContainer container,
            IIoOffsetControlLauncher ioOffsetControl,
            IImportProfinetDeviceStackDialogLauncher profinetDeviceStackHandling)
        {
            // Captured before the command runs, because activeDevice is replaced by the added copy
            // below, and the merge still needs the catalog device's original controller.
            var controllerOld = activeDevice.Controller;
            var ostore = controller.GetService<IObjectStore>();
            var fdtMediator = container.Resolve<IFdtMediator2>();
            var fdtContainer = container.Resolve<ISyritiaFdtContainer>();
            var commandProvider = container.Resolve<ICommandProvider>();

            // Evaluated on the catalog device before the add, against the target controller's
            // object store, for the same reason as controllerOld.
            var hasBusStructureAttached = activeDevice.HasBusStructureAttached(ostore);

            // Import device itself:
            var addCommand = commandProvider.GetCommand<IAddKinematicMachineToControllerCommand>();
            addCommand.Execute(
                controller,
                activeDevice,
                new AddOptionCommandScriptingBehavior(ostore));

            // Nothing is merged in this case; AddDeviceToController turns the null into a
            // ScriptException.
            if (addCommand.AddedDevice == null)
                return null;
            activeDevice = addCommand.AddedDevice;

            if (hasBusStructureAttached)
            {
                var projConOsHandler = new ControllerProConOSHandler();
                // True only when ControllerProConOSHandler finds its option on both the old and
                // the target controller; the value is passed to Merge and gates MergeProConOSData.
                var conOS2 = projConOsHandler.HasProConOSOption(controllerOld) && projConOsHandler.HasProConOSOption(controller);

                // The tree build, the merge and the option data merge share one OsTrans; EndUpdate
                // is reached only if none of them throws.
                using (var update = new OsTrans(ostore, "ImportingConfiguration"))
                {
                    // The tree is built from the catalog device's own controller, and the Profinet
                    // launcher decides how device stack settings are handled.
                    var dtmTree = new DtmTreeBuilder().CreateDtmTree(controllerOld, fdtMediator, fdtContainer, profinetDeviceStackHandling);
                    new ControllerConfigurationHandler(fdtMediator, fdtContainer, ioOffsetControl).Merge(dtmTree, controllerOld, controller, ostore, conOS2);

                    if (conOS2) projConOsHandler.MergeProConOSData(controllerOld, controller);

                    update.EndUpdate();
                }
            }

            return activeDevice;
        }

        private static IScriptingDevice AddDeviceToController(
                    string catalogName,
                    string deviceName,
                    DeviceImportParameters importParameters,
                    IDeviceController deviceController,
                    IContainer container)
        {
            // A catalog that is not yet loaded is added by name before the lookup, so an unknown
            // name fails at AddCatalog or in the search below.
            var catalogService = container.Resolve<ICatalogService>();
            if (!catalogService.ContainsCatalog(catalogName))
            {
                catalogService.AddCatalog(catalogName);
            }

            // Takes the first element whose DisplayName or SimpleName equals deviceName, ignoring
            // case under the invariant culture. For example, "device1" matches "Device1". When
            // several match, GetElements order decides.
            var device = catalogService
                .GetElements<IActiveDevice>(catalogName)
                .FirstOrDefault(activeDevice =>
                    activeDevice.DisplayName.Equals(deviceName, StringComparison.InvariantCultureIgnoreCase) ||
                    activeDevice.SimpleName().Equals(deviceName, StringComparison.InvariantCultureIgnoreCase));

            if (device == null)
                throw new ScriptException($"Device '{deviceName}' could not be found in catalog '{catalogName}'!");

            // Checked here as well as in AddActiveDeviceToController, so the active-controller
            // rule below can reject the import before anything is added.
            var hasBusStructureAttached = device.HasBusStructureAttached(deviceController.GetService<IObjectStore>());

            // ImportProfinetDeviceStackSettings true selects AssignNewSettings; false selects
            // IgnoreSettings.
            var profinetHandling = new ImportProfinetDeviceStackDialogLauncher(importParameters.ImportProfinetDeviceStackSettings ?
                ProfinetDeviceStackImportMode.AssignNewSettings : 
                ProfinetDeviceStackImportMode.IgnoreSettings);

            // A device with a bus structure is refused while the UI context
            // "BelneVel.ActiveDeviceController" holds a value.
            if (hasBusStructureAttached &&
                container
                    .Resolve<IUIFramework2>()
                    .GetContext("BelneVel.ActiveDeviceController").Value != null)
                throw new ScriptException("Devices containing BusStructure can only be imported when no controller is active!");

            // A new launcher is built for each call, so offsets and collected conflicts are never
            // shared between imports.
            var ioOffsetControl = new ScriptingOffsetControlLauncher(importParameters);
            var devicesAdded = AddActiveDeviceToController(device, deviceController, container, ioOffsetControl, profinetHandling);
            var addedDevice = devicesAdded as IKinematicMachine;

            if (devicesAdded == null)
                throw new ScriptException($"Device '{deviceName}' could not be added to the project");

            // IKinematicMachine with a KinematikType other than Undefined gives ScriptingMachine,
            // Undefined gives ScriptingRobot, and any other device gives ScriptingDevice.
            if (addedDevice != null)
            {
                if (addedDevice.KinematikType != KinematicTypeEnum.Undefined)
                    return new ScriptingMachine(container, addedDevice, container.Resolve<IDomainObjectService>());

                return new ScriptingRobot(container, addedDevice, container.Resolve<IDomainObjectService>());
            }

            return new ScriptingDevice(container, devicesAdded);
        }

        /// <summary>
        /// True when the device has a controller and the object store's DomainObjectManager
        /// classifies that controller as a catalog object; a device without a controller gives
        /// false.
        /// </summary>
        private static bool HasBusStructureAttached(this IActiveDevice activeDevice, IObjectStore objectStore)
        {
            return activeDevice.Controller != null && objectStore
                .DomainObjectManager.IsCatalogObject(activeDevice.Controller);
        }
    }
}
