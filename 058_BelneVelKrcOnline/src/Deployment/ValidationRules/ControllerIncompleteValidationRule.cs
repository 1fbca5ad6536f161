/*
 * Builds one conflict for each matched controller that atomsServices reports as not complete. Each
 * conflict offers autocomplete as the default resolution. A get-latest-version resolution is added
 * only for interactive, non-embedded sessions. The result is an empty list, never null, when every
 * controller is complete. The command manager is handed to the resolutions, which run their
 * commands only when chosen.
 */
using System.Collections.Generic;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.KrcOnline.Properties;
namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    public class ControllerIncompleteValidationRule : IValidationRule
    {
        private readonly IAtomsServices atomsServices;
        private readonly ISyritiaCommandManager commandManager;
        private readonly ISyritiaComponentFramework componentFramework;

        public ControllerIncompleteValidationRule(IAtomsServices atomsServices, ISyritiaCommandManager commandManager,
            ISyritiaComponentFramework componentFramework)
        {
            this.atomsServices = atomsServices;
            this.commandManager = commandManager;
            this.componentFramework = componentFramework;
        }

        public IList<DeploymentConflict> Validate(List<KeyValuePair<IDeviceController, FullDeviceInfo>> matchedController)
        {
            var conflictList = new List<DeploymentConflict>();
            foreach (var deviceController in matchedController)
            {
                var controller = deviceController.Key;
                if (!atomsServices.IsComplete(controller))
                {
                    // The controller's display name is formatted into the message, so each
                    // incomplete controller gets its own conflict text.
                    var deploymentConflict = new DeploymentConflict(
                        Resources.ControllerNotCompleteHeader,
                        string.Format(Resources.ControllerNotComplete, controller.DisplayName), 40,
                        ConflictType.ControllerInComplete);


                    // The resolution keeps both the local controller and the device info; both are
                    // passed as arguments when its command executes.
                    deploymentConflict.AddResolution(new DoAutocompleteResolution(commandManager,
                        controller, deviceController.Value) {IsDefault = true});

                    // The second resolution is added only when the framework is user-interactive
                    // and no embedding application is set; otherwise autocomplete is the only
                    // choice.
                    if (componentFramework.UserInteractive && TheApplication.EmbeddingApplication == null)
                    {
                        deploymentConflict.AddResolution(new GetLatestVersionResolution(commandManager, controller));
                    }

                    conflictList.Add(deploymentConflict);
                }
            }

            return conflictList;
        }
    }
}
