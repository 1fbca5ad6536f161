/*
 * Makes the context's device controller the active one by writing it into the UI framework's
 * context entry for the active device controller. A missing controller throws before anything is
 * logged or changed.
 */
using System;
using JetBrains.Annotations;
using Syritia.UIFramework;
using Landalia.Logging;
using Landalia.Projector.ActionsCore;
using Landalia.Projector.ActionsCore.DeviceControllerActions;
using BelneVel.Atoms.Device;

namespace Landalia.Projector.Actions.Actions
{
    internal class SetActiveControllerAction : ISetActiveControllerAction, IGeneratorAction
    {
        /// <summary>
        /// Provides the named UI context whose Value holds the active device controller.
        /// </summary>
        private readonly IUIFramework2 uiFramework;

        public SetActiveControllerAction([NotNull] IUIFramework2 uiFramework)
        {
            if (uiFramework == null)
            {
                throw new ArgumentNullException(nameof(uiFramework));
            }

            this.uiFramework = uiFramework;
        }

        /// <inheritdoc />
        public void Execute(IGenerationContext context)
        {
            var controller = context.Get<IDeviceController>();
            if (controller == null)
            {
                throw new GeneratorActionException("Context does not contain a device controller");
            }

            logger.Info("Setting " + controller.DisplayName + " as active controller.");

            // The previous Value of this context entry is replaced by the controller.
            uiFramework.GetContext("BelneVel.ActiveDeviceController").Value = controller;
        }

        private readonly ILogger logger = LoggerFactory.GetLogger<SetActiveControllerAction>();
    }
}
