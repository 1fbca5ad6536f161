/*
 * Adds a controller component, looked up by name in a catalog, to the device controller held in
 * the generation context. The constructor rejects null services. Execute then checks, in order,
 * that the context has a controller, that ComponentType is set and that the catalog returns an
 * element. Each failed check throws its own exception before any command runs.
 */
using System;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.Projector.ActionsCore;
using Landalia.Projector.ActionsCore.DeviceControllerActions;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;

namespace Landalia.Projector.Actions.Actions
{
    internal class AddControllerComponentAction : IAddControllerComponentAction, IGeneratorAction
    {
        private readonly ICatalogService catalogService;
        private readonly ICommandProvider commandProvider;
        private readonly ILogger logger = LoggerFactory.GetLogger<AddControllerComponentAction>();

        /// <inheritdoc />
        public string CatalogName { get; set; } = "LandaliaControllers";

        public AddControllerComponentAction([NotNull] ICommandProvider commandProvider, [NotNull] ICatalogService catalogService)
        {
            if (commandProvider == null)
            {
                throw new ArgumentNullException(nameof(commandProvider));
            }

            if (catalogService == null)
            {
                throw new ArgumentNullException(nameof(catalogService));
            }

            this.commandProvider = commandProvider;
            this.catalogService = catalogService;
        }

        public void Execute(IGenerationContext context)
        {
            var controller = context.Get<IDeviceController>();
            if (controller == null)
            {
                throw new MissingContextInformationException(typeof(IDeviceController));
            }

            if (string.IsNullOrEmpty(ComponentType))
            {
                throw new MissingActionParameterException(nameof(ComponentType), nameof(AddControllerComponentAction));
            }

            // Searches the catalog named by CatalogName, which is LandaliaControllers unless a
            // caller assigns another name.
            var controllerComponent = catalogService.GetElement<IControllerComponent>(ComponentType, CatalogName);
            if (controllerComponent == null)
            {
                throw new ControllerComponentNotFoundException(ComponentType, CatalogName);
            }

            // The command is fetched only after all three checks pass, so a failed check never
            // reaches the command provider.
            var addControllerComponentCommand = commandProvider.GetCommand<IAddControllerComponentCommand>();
            logger.Info("Adding controller component " + ComponentType);
            addControllerComponentCommand.Execute(controller, controllerComponent);
        }

        /// <inheritdoc />
        public string ComponentType { get; set; }
    }
}
