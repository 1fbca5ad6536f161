/*
 * Picks one device controller from the loaded catalogs, adds it to the cell through a command, and
 * publishes it in the generation context. Execute first calls DetermineDeviceController. If
 * ControllerType is set, a name or type lookup must succeed. Otherwise the whole catalog list is
 * narrowed in place by firmware type, supply voltage and generation, and also by robot
 * compatibility when a robot is found, and then a preference order picks the default. FindRobot
 * may add the robots catalog file to the catalog service before it searches the solution's
 * catalogs. The candidate list is stored as the global "AvailableDeviceControllers", the created
 * controller is set in the context, and it is stored again under Id when one is given.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.Projector.ActionsCore;
using Landalia.Projector.ActionsCore.CellAction;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;

namespace Landalia.Projector.Actions.Actions
{
    /// <summary>
    /// Adds a device controller to the solution.
    /// </summary>
    internal class AddDeviceControllerAction : IAddDeviceControllerAction
    {
        /// <summary>
        /// Used only by GetMachineFromCatalog, to get a machine handler for each catalog in the
        /// solution.
        /// </summary>
        [NotNull]
        private readonly IMachineCatalogService machineCatalogService;

        /// <summary>
        /// Supplies the controller elements and the catalogs folder, and receives the robots
        /// catalog file that FindRobot adds.
        /// </summary>
        private readonly ICatalogService catalogService;

        /// <summary>
        /// The solution's catalogs are searched for the robot after FindRobot has added the robots
        /// catalog.
        /// </summary>
        [NotNull]
        private readonly Syritia.ObjectStore.IObjectStore objectStore;

        /// <summary>
        /// Supplies the add-controller command that actually creates the controller in the cell.
        /// </summary>
        private readonly ICommandProvider commandProvider;

        private readonly ILogger logger = LoggerFactory.GetLogger<AddDeviceControllerAction>();

        /// <summary>
        /// Creates a new instance of <see cref="AddDeviceControllerAction"/>.
        /// </summary>
        /// <param name="commandProvider">The command provider.</param>
        /// <param name="catalogService">The catalog service.</param>
        /// <param name="machineCatalogService">The machine catalog service.</param>
        /// <param name="objectStore">The object store.</param>
        public AddDeviceControllerAction(
            ICommandProvider commandProvider,
            ICatalogService catalogService,
            [NotNull] IMachineCatalogService machineCatalogService,
            [NotNull] Syritia.ObjectStore.IObjectStore objectStore)
        {
            this.commandProvider = commandProvider;
            this.catalogService = catalogService;
            this.machineCatalogService = machineCatalogService;
            this.objectStore = objectStore;
        }

        /// <inheritdoc />
        public string ControllerType { get; set; }

        /// <inheritdoc />
        public string FirmwareType { get; set; }

        /// <inheritdoc />
        public string ControllerGeneration { get; set; }

        /// <inheritdoc />
        public int SupplyVoltage { get; set; }

        /// <inheritdoc />
        public string RobotName { get; set; }

        /// <inheritdoc />
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the id used to store the controller in the generation context.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="context">The action context.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "context can not be null.")]
        public void Execute(IGenerationContext context)
        {
            // determine the controller type
            IDeviceController controller;
            // Holds the candidates. When ControllerType is set, it holds only the single matched
            // controller.
            IList<IDeviceController> controllers;
            this.DetermineDeviceController(out controller, out controllers);
            // Reached only on the filtered path, when the filters left no candidates, because
            // FirstOrDefault on an empty list gives null. The explicit ControllerType path throws
            // earlier, with the type name.
            if (controller == null)
            {
                throw new ControllerNotFoundException();
            }

            // save all available controllers for later use
            context.SetGlobal("AvailableDeviceControllers", controllers);

            // create controller
            var addDeviceControllerCommand = this.commandProvider.GetCommand<IAddDeviceControllerToCellCommand>();

            // A DisplayName that is null, empty or only whitespace falls back to the catalog
            // element's display name.
            var name = string.IsNullOrWhiteSpace(this.DisplayName) ? controller.DisplayName : this.DisplayName;

            logger.Info("Adding device controller " + name);

            // After Execute, the command's DeviceController property is read to get the instance
            // that goes into the context.
            addDeviceControllerCommand.Execute(controller, name);

            // add device controller to context
            context.Set(addDeviceControllerCommand.DeviceController);

            // add device controller to context with special id
            if (!String.IsNullOrWhiteSpace(this.Id))
            {
                // Stored in addition to the typed Set above, so a later action can fetch this
                // particular controller by its Id.
                context.SetGlobal(this.Id, addDeviceControllerCommand.DeviceController);
            }
        }

        /// <summary>
        /// Makes two passes. The strict pass compares Name and then ControllerType case-sensitively
        /// for each controller in list order, so an earlier controller whose type matches wins over
        /// a later one whose name matches. The free pass removes spaces and ignores case, so "ab c"
        /// finds a controller named "AB C" only in the second pass. Returns null when neither pass
        /// matches.
        /// </summary>
        private static IDeviceController FindControllerByControllerType(string controllerType, IList<IDeviceController> controllers)
        {
            // strict behaviour
            foreach (var controller in controllers)
            {
                if (string.Equals(controller.Name, controllerType, StringComparison.InvariantCulture))
                {
                    return controller;
                }

                if (string.Equals(controller.ControllerType, controllerType, StringComparison.InvariantCulture))
                {
                    return controller;
                }
            }

            // free behaviour
            var freeText = controllerType.Replace(" ", "");
            foreach (var controller in controllers)
            {
                if (string.Equals(controller.Name.Replace(" ", ""), freeText, StringComparison.InvariantCultureIgnoreCase))
                {
                    return controller;
                }

                // ControllerType can be null, so it is checked before Replace is called.
                if (controller.ControllerType != null && string.Equals(controller.ControllerType.Replace(" ", ""), freeText, StringComparison.InvariantCultureIgnoreCase))
                {
                    return controller;
                }
            }

            return null;
        }

        /// <summary>
        /// Tries each preferred type in the given order, using both lookup passes, and the first
        /// hit wins. If none match, it returns the first remaining controller in catalog order, or
        /// null when the list is empty.
        /// </summary>
        private static IDeviceController GetDefaultController(IList<IDeviceController> controllers, params string[] preferredControllerTypes)
        {
            foreach (var preferredControllerType in preferredControllerTypes)
            {
                var controller = FindControllerByControllerType(preferredControllerType, controllers);
                if (controller != null)
                {
                    return controller;
                }
            }

            return controllers.FirstOrDefault();
        }

        /// <summary>
        /// Removes entries in place, iterating from the end so that RemoveAt does not shift indices
        /// not yet visited. "VSS" in any case keeps only types that start with "V". Any other
        /// value, including null, keeps only types that do not start with "V". Controllers with a
        /// null ControllerType are always kept.
        /// </summary>
        private static void FilterByFirmwareType(string firmwareType, List<IDeviceController> controllers)
        {
            bool isVssPackage = string.Equals(firmwareType, "VSS", StringComparison.InvariantCultureIgnoreCase);
            for (var i = controllers.Count - 1; i >= 0; i--)
            {
                if (controllers[i].ControllerType != null)
                {
                    if (isVssPackage && !controllers[i].ControllerType.StartsWith("V"))
                    {
                        controllers.RemoveAt(i);
                    }
                    else if (!isVssPackage && controllers[i].ControllerType.StartsWith("V"))
                    {
                        controllers.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// A value of zero or less disables this filter. Controllers that report no voltages (null
        /// or empty) are kept, since they match any voltage. For example, 400 removes a controller
        /// that lists {230} but keeps one that lists {230, 400}.
        /// </summary>
        private static void FilterBySupplyVoltage(int supplyVoltage, List<IDeviceController> controllers)
        {
            if (supplyVoltage <= 0)
            {
                return; // filter disabled
            }

            for (var i = controllers.Count - 1; i >= 0; i--)
            {
                var supplyVoltages = controllers[i].GetCompatibleSupplyVoltages();
                if ((supplyVoltages != null) && (supplyVoltages.Count > 0))
                {
                    if (!supplyVoltages.Contains(supplyVoltage))
                    {
                        controllers.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Parses case-insensitively. Empty or unrecognised text maps to Undefined, which turns the
        /// generation filter off.
        /// </summary>
        private static ControllerGenerationType ConvertToControllerGeneration(string controllerGeneration)
        {
            if (string.IsNullOrEmpty(controllerGeneration))
            {
                return ControllerGenerationType.Undefined;
            }

            ControllerGenerationType result;
            if (!Enum.TryParse(controllerGeneration, true, out result))
            {
                return ControllerGenerationType.Undefined;
            }

            return result;
        }

        /// <summary>
        /// Controllers whose own generation is Undefined are kept whatever generation was
        /// requested.
        /// </summary>
        private static void FilterByControllerGeneration(ControllerGenerationType controllerGeneration, List<IDeviceController> controllers)
        {
            if (controllerGeneration == ControllerGenerationType.Undefined)
            {
                return; // filter disabled
            }

            for (var i = controllers.Count - 1; i >= 0; i--)
            {
                var value = controllers[i].GetControllerGenerationType();
                if ((value != ControllerGenerationType.Undefined) && (value != controllerGeneration))
                {
                    controllers.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Removes each controller for which the robot has no variant, which leaves only
        /// controllers that can drive it.
        /// </summary>
        private static void FilterByRobot(IKinematicMachineReference machine, List<IDeviceController> controllers)
        {
            // filter disabled
            if (machine == null)
            {
                return;
            }

            for (var i = controllers.Count - 1; i >= 0; i--)
            {
                if (machine.GetVariant(controllers[i]) == null)
                {
                    controllers.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// When ControllerType is set, all filters and the robot lookup are skipped.
        /// </summary>
        private void DetermineDeviceController(out IDeviceController deviceController, out IList<IDeviceController> availableControllers)
        {
            var controllers = this.catalogService.GetElements<IDeviceController>().ToList();

            if (!string.IsNullOrEmpty(this.ControllerType))
            {
                deviceController = FindControllerByControllerType(this.ControllerType, controllers);

                if (deviceController == null)
                {
                    throw new ControllerNotFoundException(this.ControllerType);
                }

                availableControllers = new List<IDeviceController> { deviceController };
            }
            else
            {
                // The three property filters always run before the robot lookup. The robot filter
                // runs only when a robot was actually found.
                FilterByFirmwareType(this.FirmwareType, controllers);
                FilterBySupplyVoltage(this.SupplyVoltage, controllers);
                FilterByControllerGeneration(ConvertToControllerGeneration(this.ControllerGeneration), controllers);

                var machine = this.FindRobot();
                if (machine == null)
                {
                    // With no robot, the non-compact types come first in the preference order.
                    deviceController = GetDefaultController(controllers, "KR C4", "VKR C4", "KR C4 compact", "VKR C4 compact");
                }
                else
                {
                    FilterByRobot(machine, controllers);

                    // With a robot, the compact types come first. Because the list was already
                    // filtered by robot, a preferred type only counts if the robot supports it.
                    deviceController = GetDefaultController(controllers, "KR C4 compact", "VKR C4 compact", "KR C4", "VKR C4");
                }

                // The same filtered list that the default was picked from. Execute stores it as
                // the available controllers.
                availableControllers = controllers;
            }
        }

        /// <summary>
        /// Returns null when RobotName is empty, when the robots catalog file is missing, or when
        /// no catalog contains the machine. In each of these cases the robot filter is silently
        /// skipped.
        /// </summary>
        private IKinematicMachineReference FindRobot()
        {
            if (string.IsNullOrEmpty(this.RobotName))
            {
                return null;
            }

            // Built with a backslash separator rather than Path.Combine.
            var path = this.catalogService.GetCatalogsPath() + "\\Robots.afc";
            if (!System.IO.File.Exists(path))
            {
                return null;
            }

            // Added without first checking ContainsCatalog, so the robot search below can see this
            // catalog.
            this.catalogService.AddCatalog(path);

            // Select is lazy, so catalogs are queried one at a time and the search stops at the
            // first catalog that yields a machine.
            return this.objectStore.Solution.Catalogs.Select(catalog => this.GetMachineFromCatalog(this.RobotName, catalog.Value)).FirstOrDefault(machine => machine != null);
        }

        private IKinematicMachineReference GetMachineFromCatalog(string machineName, ICatalog catalog)
        {
            var catalogHandler = this.machineCatalogService.GetMachinesCatalogHandler(catalog);
            // Looks the machine up by its name first. If that fails, it falls back to an exact,
            // case-sensitive match on DisplayName.
            return catalogHandler.GetMachine(machineName) ?? catalogHandler.GetMachines().FirstOrDefault(m => m.DisplayName == machineName);
        }
    }
}
