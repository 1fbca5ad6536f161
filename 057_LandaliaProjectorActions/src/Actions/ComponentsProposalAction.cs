/*
 * Reconciles the device controller in the generation context with a proposal service. It may first
 * switch the controller to another type picked from a filtered candidate list. It then adds each
 * component the service reports missing and deletes each one it reports obsolete.
 * GetAvailableControllers builds the candidate list from the context entry
 * "AvailableDeviceControllers". It keeps only types with the same first character and the same
 * controller generation, and narrows further when the main robot needs the 150 ballast resistor
 * pack. Every change goes through commands from the command provider, in the order type change,
 * additions, removals.
 */
namespace Landalia.Projector.Actions.Actions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Syritia.ObjectStore.DomainObjects;
    using JetBrains.Annotations;
    using Landalia.Logging;
    using Landalia.Projector.ActionsCore;
    using Landalia.Projector.ActionsCore.DeviceControllerActions;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.MadaConfiguration;
    using BelneVel.MadaConfiguration.Interfaces;
    using ILogger = Landalia.Logging.ILogger;

    /// <summary>
    /// Add or remove controller components to match the controller.
    /// </summary>
    internal class ComponentsProposalAction : IComponentsProposalAction
    {
        /// <summary>
        /// Source of the change, add and delete commands; a command is fetched anew for the type
        /// change, for each added component and for each removed component.
        /// </summary>
        private readonly ICommandProvider commandProvider;

        /// <summary>
        /// Gets the controller components proposal service.
        /// </summary>
        [NotNull]
        private readonly IComponentsProposalService componentsProposalService;

        /// <summary>
        /// Used only in GetAvailableControllers, and only when the controller has a robot, to read
        /// that robot's kinematic machine parameters.
        /// </summary>
        private readonly IMadaServicesFactory madaServicesFactory;
        private readonly ILogger logger = LoggerFactory.GetLogger<ComponentsProposalAction>();
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentsProposalAction"/> class.
        /// </summary>
        /// <param name="commandProvider">The command provider.</param>
        /// <param name="componentsProposalService">The controller components proposal service.</param>
        /// <param name="madaServicesFactory">The <see cref="IMadaServices"/> factory.</param>
        public ComponentsProposalAction(
            [NotNull] ICommandProvider commandProvider,
            [NotNull] IComponentsProposalService componentsProposalService,
            [NotNull] IMadaServicesFactory madaServicesFactory)
        {
            // All three dependencies are checked here, so later code uses them without null
            // checks.
            this.componentsProposalService = componentsProposalService ?? throw new ArgumentNullException(nameof(componentsProposalService));
            this.commandProvider = commandProvider ?? throw new ArgumentNullException(nameof(commandProvider));
            this.madaServicesFactory = madaServicesFactory ?? throw new ArgumentNullException(nameof(madaServicesFactory));
        }
        #endregion

        #region Public methods

        /// <inheritdoc />
        /// <summary>
        /// Executes the action with the given context.
        /// </summary>
        /// <param name="context">Context information for the generator action.</param>
        public void Execute(IGenerationContext context)
        {
            var controller = context.Get<IDeviceController>();
            if (controller == null)
            {
                throw new MissingContextInformationException(typeof(IDeviceController));
            }

            IEnumerable<IDeviceController> availableControllers = GetAvailableControllers(controller, context);
            // The service chooses among the filtered candidates; a null result keeps the current
            // controller type.
            var deviceController = this.componentsProposalService.GetDeviceController(controller, availableControllers);

            // The swap is keyed on ControllerType only, so a proposed controller of the same type
            // issues no command even if it is a different object.
            if (deviceController != null && deviceController.ControllerType != controller.ControllerType)
            {
                this.logger.Info("Changing " + controller.DisplayName + " to " + deviceController.DisplayName);
                commandProvider.GetCommand<IChangeControllerCommand>().Execute(controller, deviceController);
            }

            this.logger.Info("Determining missing controller components...");
            // A null list means nothing is missing, as the service contract states; an empty list
            // has the same effect through the loop.
            IList<IControllerComponent> missingComponents = this.componentsProposalService.GetMissingComponents(controller);
            if (missingComponents != null)
            {
                foreach (var componentToAdd in missingComponents)
                {
                    this.logger.Info("+ Adding " + componentToAdd.DisplayName);
                    commandProvider.GetCommand<IAddControllerComponentCommand>().Execute(controller, componentToAdd);
                }
            }

            // Obsolete components are requested only after all add commands have run.
            var obsoleteComponents = this.componentsProposalService.GetObsoleteComponents(controller);
            if (obsoleteComponents != null)
            {
                foreach (var obsoleteComponent in obsoleteComponents)
                {
                    this.logger.Info("- Removing " + obsoleteComponent.DisplayName);
                    // The delete command gets only the component, while the add command above also
                    // gets the controller.
                    commandProvider.GetCommand<IDeleteControllerComponentCommand>().Execute(obsoleteComponent);
                }
            }
        }
        #endregion
        /// <summary>
        /// Returns true for every type except Small and SmallPlus; used as a removal predicate, it
        /// keeps just those two.
        /// </summary>
        private static bool IsNotSmallSize2Controller(IDeviceController controller) =>
            controller.ControllerType != DeviceControllerTypeValue.GetValue(DeviceControllerType.Small) &&
            controller.ControllerType != DeviceControllerTypeValue.GetValue(DeviceControllerType.SmallPlus);

        /// <summary>
        /// Walks from the end so RemoveAt does not shift positions still to be visited: with [A, B,
        /// C] and B removed at index 1, A at index 0 is still checked next.
        /// </summary>
        private static void RemoveControllers(IList<IDeviceController> controllers, Func<IDeviceController, bool> shouldRemove)
        {
            for (int i = controllers.Count - 1; i >= 0; i--)
            {
                if (shouldRemove(controllers[i]))
                {
                    controllers.RemoveAt(i);
                }
            }
        }

        private IEnumerable<IDeviceController> GetAvailableControllers(IDeviceController currentController, IGenerationContext context) 
        {
            // Get list of available deviceControllers using actions parameter context input, so that plugins may change behaviour.
            var mainRobot = currentController.GetKinematicMachines().FirstOrDefault(m => m.IsRobot);
            // ToList gives a separate list that RemoveControllers can shrink without altering the
            // sequence held in the context.
            var availableControllers = context.Get<IEnumerable<IDeviceController>>("AvailableDeviceControllers").ToList();
            // Keeps candidates whose type starts with the same first character as the current
            // type, so a current type "XY" keeps only types beginning with "X"; the current type
            // must be non-empty for Substring(0, 1).
            RemoveControllers(availableControllers, c => !c.ControllerType.StartsWith(currentController.ControllerType.Substring(0, 1)));
            // Then drops candidates whose GetControllerGeneration value is not Equals to the
            // current controller's.
            RemoveControllers(availableControllers, c => !c.GetControllerGeneration().Equals(currentController.GetControllerGeneration()));

            // Small-sized controllers alone are not sufficient for robots requiring the 150 ballast resistor pack
            // => transition to large-sized controller
            if (mainRobot != null)
            {
                // The parameters are read in the environment context of the current controller's
                // services.
                IMadaServices madaServices = madaServicesFactory.GetMadaServices(currentController);
                var kinematicMachineParameters =
                    madaServicesFactory.GetParameters<IKinematicMachineParametersKrc>(mainRobot, madaServices.EnvironmentContext);
                const int smallControllerLimitJoule = 150;
                // The extra filter applies only when a ballast resistor pack requirement exists
                // and equals exactly 150.
                if ((kinematicMachineParameters.RequiredBallastResistorPack.Exists) &&
                    (kinematicMachineParameters.RequiredBallastResistorPack.Value == smallControllerLimitJoule))
                {
                    int? supplyVoltage = mainRobot.GetSupplyVoltage();
                    const int SupplyVoltage230V = 230;
                    // Comparing int? with int treats an unknown (null) supply voltage as different
                    // from 230, so it filters just as 400 would; only exactly 230 skips the
                    // filter.
                    if (supplyVoltage != SupplyVoltage230V)
                    {
                        // Removes every candidate whose type is neither Small nor SmallPlus.
                        RemoveControllers(availableControllers, IsNotSmallSize2Controller);
                    }
                }
            }

            // The result may be empty and is passed to the proposal service as is.
            return availableControllers;
        }
    }
}
