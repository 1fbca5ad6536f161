/*
 * Finds a kinematic machine by name in the solution's catalogs and picks the variant that fits the
 * context's device controller. It places that machine in the cell, attaches it to the controller
 * and optionally changes its flange frame. Execute drives these steps in that order, with
 * GetKinematicMachine and GetMachineFromCatalog doing the lookup. The added machine is stored in
 * the context by type and, when Id is non-blank, globally under that Id so later actions can find
 * it. A null Origin or FlangeFrame falls back to the zero frame or to no change respectively.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Landalia.Projector.ActionsCore;
using Landalia.Projector.ActionsCore.DeviceControllerActions;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Logging;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.KrcTypes;

namespace Landalia.Projector.Actions.Actions
{
    internal class AddKinematicMachineAction : IAddKinematicMachineAction, IGeneratorAction
    {
        private readonly ILogger logger = LoggerFactory.GetLogger<AddKinematicMachineAction>();

        public AddKinematicMachineAction([NotNull] ICommandProvider commandProvider,
                                         [NotNull] IMadaServicesFactory madaServicesFactory,
                                         [NotNull] IMachineCatalogService machineCatalogService,
                                         [NotNull] IObjectStore objectStore)
        {
            // Each dependency is required; a null argument fails at construction instead of later
            // inside Execute.
            this.commandProvider = commandProvider ?? throw new ArgumentNullException(nameof(commandProvider));
            this.madaServicesFactory = madaServicesFactory ?? throw new ArgumentNullException(nameof(madaServicesFactory));
            this.machineCatalogService = machineCatalogService ?? throw new ArgumentNullException(nameof(machineCatalogService));
            this.objectStore = objectStore ?? throw new ArgumentNullException(nameof(objectStore));
        }

        /// <summary>
        /// When set, only this catalog is searched and a miss throws with both names; when null,
        /// every catalog of the solution is tried in turn.
        /// </summary>
        public string CatalogName { get; set; }

        /// <summary>
        /// Optional key under which the added machine is also published globally; a null or
        /// whitespace value skips that step.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The name of the machine to be added.
        /// </summary>
        public string MachineName { get; set; }

        /// <summary>
        /// Optional frame written to the machine's default end node after it is added; null leaves
        /// the flange untouched.
        /// </summary>
        public Landalia.Projector.ActionsCore.DeviceControllerActions.Frame FlangeFrame { get; set; }

        /// <summary>
        /// Placement of the machine in the cell; null places it at Frame.Zero.
        /// </summary>
        public Landalia.Projector.ActionsCore.DeviceControllerActions.Frame Origin { get; set; }

        /// <inheritdoc />
        public void Execute(IGenerationContext context)
        {
            var controller = context.Get<IDeviceController>();
            if (controller == null)
            {
                throw new GeneratorActionException("An add kinematic machine action requires a device controller.");
            }

            // Throws MachineNotFoundException when no catalog yields a fitting variant, so nothing
            // has been added to the cell at that point.
            var machine = GetKinematicMachine(controller);

            var addPhysicalObjectToCellCommand = commandProvider.GetCommand<IAddPhysicalObjectToCellCommand>();
            addPhysicalObjectToCellCommand.Execute(machine, null, GetFrame(Origin));

            var addKinematicMachinesToControllerCommand = commandProvider.GetCommand<IAddKinematicMachinesToControllerCommand>();

            // The command exposes the object it placed, and that object, not the catalog instance,
            // is what gets attached, adjusted and published; the as-cast yields null if it is not
            // a kinematic machine.
            var physicalObject = addPhysicalObjectToCellCommand.PhysicalObject as IKinematicMachine;

            addKinematicMachinesToControllerCommand.Execute(controller, physicalObject, false);

            // Runs after the controller attachment; the flange change reaches its node service
            // through the machine's Controller.
            SetFlangeFrame(physicalObject);

            context.Set(physicalObject);
            // The plain Set makes the machine the current one for following actions, while
            // SetGlobal keeps it reachable by Id.
            if (!string.IsNullOrWhiteSpace(Id))
            {
                context.SetGlobal(Id, physicalObject);
            }
        }

        /// <summary>
        /// Copies X, Y, Z, A, B and C field by field into the atoms frame type; for example, an
        /// unset Origin becomes Frame.Zero.
        /// </summary>
        private BelneVel.Atoms.Kinematic.Frame GetFrame(Landalia.Projector.ActionsCore.DeviceControllerActions.Frame frame)
        {
            return frame == null
                ? BelneVel.Atoms.Kinematic.Frame.Zero
                : new BelneVel.Atoms.Kinematic.Frame(frame.X, frame.Y, frame.Z, frame.A, frame.B, frame.C);
        }

        private IKinematicMachine GetKinematicMachine(IDeviceController controller)
        {
            // Controller generation, firmware type, firmware version and supply voltage are read
            // once, so every catalog is queried with the same parameters.
            var controllerGeneration = controller.GetControllerGenerationType();
            var firmwareType = controller.GetControllerFirmwareType();
            var firmwareVersion = controller.FirmwareVersion;
            var supplyVoltage = controller.GetVoltage();

            // Explicit catalog: it is looked up by name through the Catalogs indexer, and a null
            // result throws with catalog and machine name.
            if (CatalogName != null)
            {
                return GetMachineFromCatalog(MachineName,
                                          objectStore.Solution.Catalogs[CatalogName],
                                          controllerGeneration,
                                          firmwareType,
                                          firmwareVersion,
                                          supplyVoltage)
                       ?? throw new MachineNotFoundException(CatalogName, MachineName);
            }

            // Without a catalog name, catalogs are tried in enumeration order and the first one
            // that yields a variant wins.
            foreach (var catalog in objectStore.Solution.Catalogs)
            {
                var machine = GetMachineFromCatalog(MachineName,
                                                                  catalog.Value,
                                                                  controllerGeneration,
                                                                  firmwareType,
                                                                  firmwareVersion,
                                                                  supplyVoltage);
                if (machine != null)
                {
                    return machine;
                }
            }

            // Reached only when no catalog produced a machine.
            throw new MachineNotFoundException(MachineName);
        }

        private IKinematicMachine GetMachineFromCatalog(string machineName,
                                        ICatalog catalog,
                                        ControllerGenerationType controllerGeneration,
                                        ControllerFirmwareType firmwareType,
                                        string firmwareVersion,
                                        SupplyVoltage supplyVoltage)
        {
            var machinesHandler = machineCatalogService.GetMachinesCatalogHandler(catalog);
            // Tries MachineName as a key first, then falls back to the first entry whose
            // DisplayName equals it, so either form may be given.
            var machineReference = machinesHandler.GetMachine(machineName)
                                ?? machinesHandler.GetMachines().FirstOrDefault(m => m.DisplayName == machineName);

            if (machineReference == null)
            {
                return null;
            }

            // A null variant means the machine has no variant for this controller's generation,
            // firmware and voltage combination.
            var machineVariant = machineReference.GetVariant(controllerGeneration,
                                                             firmwareType,
                                                             firmwareVersion,
                                                             supplyVoltage,
                                                             KinematicMachineSelectionMode.None);
            if (machineVariant != null)
            {
                logger.Info($"Adding kinemactic machine {machineName} from catalog {catalog.Name}.");
                // The new machine instance is created against the object store.
                return machineVariant.CreateKinematicMachine(objectStore);
            }

            logger.Debug($"The machine {machineReference.DisplayName} does not support the supply voltage of {supplyVoltage}");
            // Returning null instead of throwing lets the caller move on to the next catalog.
            return null;
        }

        private IKinematicNodeService GetKinematicNodeService(IKinematicMachine parentMachine)
        {
            // Resolves the node service of the machine's default end node through the mada
            // services of the machine's Controller.
            var defaultNode = parentMachine.GetDefaultEndnode();
            return madaServicesFactory.GetMadaServices(parentMachine.Controller).GetKinematicNodeService(defaultNode);
        }

        private void SetFlangeFrame(IKinematicMachine machine)
        {
            // Without a FlangeFrame no node service is fetched at all.
            if (FlangeFrame == null)
            {
                return;
            }

            logger.Trace($"Changed flange frame of {machine?.DisplayName ?? string.Empty} to {FlangeFrame}");
            var kinematicNodeService = GetKinematicNodeService(machine);
            var frame = GetFrame(FlangeFrame);
            kinematicNodeService.SetFlangeFrame(frame);
        }

        private readonly ICommandProvider commandProvider;
        private readonly IMadaServicesFactory madaServicesFactory;
        private readonly IMachineCatalogService machineCatalogService;

        /// <summary>
        /// Source of Solution.Catalogs for the lookup and the store new machine instances are
        /// created against.
        /// </summary>
        [NotNull]
        private readonly IObjectStore objectStore;
    }
}
