/*
 * Answers, for one device controller, whether it may receive a component proposal and which
 * proposal to apply. It holds the controller together with its mada services, auto-configuration
 * provider and catalog service. Private caches for catalog controllers, components, kinematic
 * machines and both proposal sets are filled on first use, and later calls on the same instance
 * reuse them. Proposals for the current type are computed against its catalog entry alone.
 * Proposals across all controllers use a catalog list filtered by type prefix, generation, supply
 * voltage and the robot's ballast resistor need. ComponentsProposalAction calls IsValidController,
 * GetCatalogController, IsDrivable and GetProposal in that order.
 */
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;

namespace LanviTix.ObjectStoreMagic.FromWoV
{
    internal class ControllerProposalCheck
    {
        /// <summary>
        /// Each cache is null until its Get method first loads it; a load that yields null is not
        /// stored, so it is repeated on the next call.
        /// </summary>
        private List<IControllerComponent> allComponents;
        private List<IDeviceController> allControllers;
        private IDeviceController catalogController;
        private IList<IKinematicMachine> machines;
        private Proposals allControllerProposals;
        private Proposals currentControllerProposals;

        public ControllerProposalCheck(IDeviceController controller, ICatalogService catalogService,
            IMadaServicesFactory madaServicesFactory)
        {
            Controller = controller ?? throw new ArgumentNullException(nameof(controller));
            CatalogService = catalogService ?? throw new ArgumentNullException(nameof(catalogService));
            MadaServicesFactory =
                madaServicesFactory ?? throw new ArgumentNullException(nameof(madaServicesFactory));
            // Mada services are resolved once for this controller, and the auto-configuration
            // provider is built from them; every proposal computation reuses both.
            MadaServices = madaServicesFactory.GetMadaServices(controller);
            AutoConfiguration = MadaServicesFactory.GetAutoConfigurationProvider(MadaServices);
        }

        public IDeviceController Controller { get; }

        public IMadaServices MadaServices { get; }

        public ICatalogService CatalogService { get; }

        public IMadaServicesFactory MadaServicesFactory { get; }

        public IMadaAutoConfiguration AutoConfiguration { get; }

        /// <summary>
        /// A null result is not cached, so a type missing from the catalog is searched for again on
        /// every call.
        /// </summary>
        public IDeviceController GetCatalogController()
        {
            // Takes the first catalogue entry of the same type. The catalogue list is sorted with
            // "LandaliaControllers" roots first, so those entries win over duplicates.
            return catalogController ??
                   (catalogController =
                       GetAllControllers().FirstOrDefault(c => c.ControllerType == Controller.ControllerType));
        }

        /// <summary>
        /// Rejects a controller that is out of date, whose firmware version is empty, unparseable
        /// or below 8.3, or that has no active kinematic machine fitting its controller generation.
        /// </summary>
        public bool IsValidController()
        {
            if (Controller.IsOutOfDate)
            {
                return false;
            }

            if (!IsCompatibleVersion(Controller.FirmwareVersion))
            {
                return false;
            }

            if (!Controller.ActiveDevices.OfType<IKinematicMachine>().Any(m =>
                ElementVersionCheck.FitsForControllerGeneration(m, Controller)))
            {
                return false;
            }

            return true;
        }

        public bool IsDrivable()
        {
            // A missing proposal, or a best proposal that still adds components, makes the
            // controller not drivable before any connection check runs.
            var proposal = this.GetCurrentControllerProposals()?.BestProposal;
            if (proposal == null || proposal.AddedCount > 0)
            {
                return false;
            }

            var connectionManager = MadaServicesFactory.GetConnectionManager(Controller);
            // Errors are refreshed before they are read, so the check sees the connections as they
            // are now.
            connectionManager.RefreshErrors();
            // Only Error severity blocks; other severities and an empty error list give true.
            return connectionManager.ConnectionErros.All(c => c.Severity != ConnectionErrorSeverity.Error);
        }

        public ProposalControllerItem GetProposal()
        {
            var bestCurrentProposal = GetCurrentControllerProposals()?.BestProposal;
            if (bestCurrentProposal != null)
            {
                return bestCurrentProposal;
            }

            return GetAllControllerProposals()?.BestProposal;
        }

        private static bool IsCompatibleVersion(string firmwareVersion)
        {
            if (string.IsNullOrEmpty(firmwareVersion))
            {
                return false;
            }

            Version version;
            if (!Version.TryParse(firmwareVersion, out version))
            {
                return false;
            }

            // Version.TryParse needs at least major and minor parts, so "8" fails; "8.3" and
            // "8.3.1" pass, while "8.2.9" compares below 8.3 and fails.
            return version >= new Version(8, 3);
        }

        private static bool IsCompactController(IDeviceController controller)
        {
            return controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.KRC3Compact) ||
                   controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.KRC4Compact);
        }

        private static bool IsSmallSize2Controller(IDeviceController controller)
        {
            return controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.KRC2Small) ||
                   controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.KRC4Small);
        }

        private static bool IsSmallSizeController(IDeviceController controller)
        {
            return controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.KRC1Small) ||
                   controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.KRC3Small);
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift the indices still to be visited.
        /// </summary>
        private static void RemoveControllers(IList<IDeviceController> controllers,
            Func<IDeviceController, bool> shouldRemove)
        {
            for (var i = controllers.Count - 1; i >= 0; i--)
            {
                if (shouldRemove(controllers[i]))
                {
                    controllers.RemoveAt(i);
                }
            }
        }

        private Proposals GetCurrentControllerProposals()
        {
            if (currentControllerProposals != null)
            {
                return currentControllerProposals;
            }

            var controller = GetCatalogController();
            if (controller != null)
            {
                // Passing only the catalog entry as the candidate limits the proposals to the
                // current controller type.
                var currentProposals = AutoConfiguration.GetControllerProposals(GetMachines(), GetAllComponents(),
                    new[] {controller});
                currentControllerProposals = new Proposals(MadaServices, Controller, currentProposals);
            }

            return currentControllerProposals;
        }

        private Proposals GetAllControllerProposals()
        {
            if (allControllerProposals != null)
            {
                return allControllerProposals;
            }

            // -1 stands for no robot found, so the rule for a ballast value of 150 in
            // GetAvailableControllers can never match.
            var robotRequiredBallastResistorPower = -1;
            var robot = GetMachines().FirstOrDefault(m => m.IsRobot);
            if (robot != null)
            {
                var parameters =
                    MadaServicesFactory.GetParameters<IKinematicMachineParametersKrc>(robot,
                        MadaServices.EnvironmentContext);
                // Only the first robot in the machine sequence is considered.
                robotRequiredBallastResistorPower = parameters.RequiredBallastResistorPack.Value;
            }

            // Without a robot the supply voltage defaults to 400, which is not 230, so the
            // voltage-dependent removal rules still apply.
            var availableControllers =
                GetAvailableControllers(robotRequiredBallastResistorPower, robot?.GetSupplyVoltage() ?? 400);

            var proposals = AutoConfiguration.GetControllerProposals(GetMachines(), GetAllComponents(),
                availableControllers);
            allControllerProposals = new Proposals(MadaServices, Controller, proposals);
            return allControllerProposals;
        }

        private IList<IKinematicMachine> GetMachines()
        {
            return machines ?? (machines = MadaServices.GetKinematicMachineSequence(Controller));
        }

        private IEnumerable<IDeviceController> GetAllControllers()
        {
            // OrderByDescending on a bool puts true first, so entries whose root is named
            // LandaliaControllers come first; LINQ sorting is stable, so catalog order is kept
            // within each group.
            return allControllers ?? (allControllers = CatalogService
                       .GetElements<IDeviceController>()
                       .OrderByDescending(c => c.Root().Name == "LandaliaControllers")
                       .ToList());
        }

        private ICollection<IControllerComponent> GetAllComponents()
        {
            return allComponents ?? (allComponents = CatalogService.GetElements<IControllerComponent>().ToList());
        }

        private ICollection<IDeviceController> GetAvailableControllers(int robotRequiredBallastResistorPower,
            int supplyVoltage)
        {
            // The candidate family follows the first letter of the current type: a type starting
            // with V keeps only V types, and any other type keeps only K types.
            var controllers = Controller.ControllerType.StartsWith("V")
                ? GetAllControllers().Where(c => c.ControllerType.StartsWith("V")).ToList()
                : GetAllControllers().Where(c => c.ControllerType.StartsWith("K")).ToList();

            // Only candidates of the same controller generation as the current controller remain.
            controllers = controllers.Where(c => c.GetControllerGeneration().Equals(Controller.GetControllerGeneration()))
                .ToList();

            if (Controller.ControllerType == null)
            {
                return controllers;
            }

            // Only the first matching rule applies. Example: a small-size controller at supply
            // voltage 400 loses the compact and small-size-2 types. At 230 it matches neither
            // small-size rule nor the compact rule, and the ballast rule also needs a voltage
            // other than 230, so nothing is removed.
            if (IsSmallSizeController(Controller) && supplyVoltage != 230)
            {
                RemoveControllers(controllers, IsCompactController);
                RemoveControllers(controllers, IsSmallSize2Controller);
            }
            else if (IsSmallSize2Controller(Controller) && supplyVoltage != 230)
            {
                RemoveControllers(controllers, IsCompactController);
                RemoveControllers(controllers, IsSmallSizeController);
            }
            else if (IsCompactController(Controller))
            {
                RemoveControllers(controllers, IsSmallSizeController);
                RemoveControllers(controllers, IsSmallSize2Controller);
            }
            else if (robotRequiredBallastResistorPower == 150 && supplyVoltage != 230)
            {
                RemoveControllers(controllers, IsSmallSizeController);
            }

            return controllers;
        }
    }
}
