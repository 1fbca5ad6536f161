/*
 * Resolves generator actions from a dependency-injection container supplied by the caller. The
 * constructor first registers interface-to-implementation mappings for the known actions and their
 * helper services. These registrations go into the caller's container, so anything else resolving
 * from it sees them as well. GetAction treats a null result as an unknown action and throws.
 * TryGetAction turns any resolve exception into a logged error and a false result.
 */
using System;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.Projector.Actions.Actions;
using Landalia.Projector.ActionsCore;
using Landalia.Projector.ActionsCore.CellAction;
using Landalia.Projector.ActionsCore.DeviceControllerActions;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.MadaConfiguration.FileImportExport;

namespace Landalia.Projector.Actions
{
    /// <summary>
    /// The default action provider.
    /// </summary>
    public class DefaultActionProvider : IGeneratorActionProvider
    {
        private readonly IContainer container;
        private readonly ILogger logger = LoggerFactory.GetLogger<DefaultActionProvider>();

        /// <summary>
        /// Creates a new instance of <see cref="DefaultActionProvider" />.
        /// </summary>
        /// <param name="container">The container.</param>
        public DefaultActionProvider([NotNull] IContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            this.container = container;
            // Registration must happen here, before any GetAction or TryGetAction call resolves
            // from the container.
            RegisterKnownActions();
        }

        /// <summary>
        /// Gets the action of the specified type.
        /// </summary>
        /// <typeparam name="T">The requested action type.</typeparam>
        /// <returns>The requested action.</returns>
        /// <exception cref="UnknownActionException">Is thrown when action of the given type cannot be found.</exception>
        public T GetAction<T>() where T : class, IGeneratorAction
        {
            // A null result from Resolve is turned into UnknownActionException. Exceptions thrown
            // by Resolve itself pass through unchanged.
            var action = container.Resolve<T>();
            if (action == null)
            {
                throw new UnknownActionException();
            }

            return action;
        }

        /// <summary>
        /// Trys to gets the action.
        /// </summary>
        /// <typeparam name="T">The requested action type.</typeparam>
        /// <param name="action">The action.</param>
        /// <returns><c>True</c> if the action has been found.</returns>
        public bool TryGetAction<T>(out T action) where T : class, IGeneratorAction
        {
            // Every exception is caught and logged, so callers can probe for optional actions
            // without try blocks. A null result without an exception also returns false.
            try
            {
                action = container.Resolve<T>();
            }
            catch (Exception e)
            {
                logger.Error($"Error while trying to resolve action of type {typeof(T)}", e);
                action = null;

                return false;
            }

            return action != null;
        }

        private void RegisterKnownActions()
        {
            // The proposal service is registered as well, so that any action whose constructor
            // needs IComponentsProposalService can be built by the container.
            container.Register<IComponentsProposalService, ComponentsProposalService>();

            container.Register<ICreateProjectAction, CreateProjectAction>();
            container.Register<IAddDeviceControllerAction, AddDeviceControllerAction>();
            container.Register<IAddKinematicMachineAction, AddKinematicMachineAction>();
            container.Register<ICodeGenerationAction, CodeGenerationAction>();
            container.Register<IComponentsProposalAction, ComponentsProposalAction>();
            container.Register<IAddCatalogAction, AddCatalogAction>();
            container.Register<IAddDefaultCatalogsAction, AddDefaultCatalogsAction>();
            container.Register<IAddDefaultCatalogsAction, AddDefaultCatalogsAction>();
            container.Register<IAddControllerComponentAction, AddControllerComponentAction>();
            container.Register<ISetSupplyVoltageAction, SetSupplyVoltageAction>();
            container.Register<ISetFirmwareTypeAction, SetFirmwareTypeAction>();
            container.Register<ISetFirmwareVersionAction, SetFirmwareVersionAction>();
            container.Register<ISetActiveControllerAction, SetActiveControllerAction>();
            container.Register<ISaveSolutionAction, SaveSolutionAction>();
            container.Register<ICloseSolutionAction, CloseSolutionAction>();

            // Helper services for file import and export are registered alongside the remaining
            // actions.
            container.Register<IExternalFiles, ExternalFiles>();
            container.Register<IFileImportExportLogic, FileImportExportLogic>();
            container.Register<IExportFilesAction, ExportFilesAction>();
            container.Register<ICreateMotionRelationAction, CreateMotionRelationAction>();
            container.Register<ISetAxisTypeAction, SetAxisTypeAction>();
            container.Register<ISetSoftBoundAction, SetSoftBoundAction>();
            container.Register<ICreateRoboTeamAction, CreateRoboTeamAction>();
            container.Register<ISetToolsAndBasesNumbersAction, SetToolsAndBasesNumbersAction>();
        }
    }
}
