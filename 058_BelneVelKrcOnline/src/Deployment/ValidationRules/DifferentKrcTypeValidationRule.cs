/*
 * Reports a conflict for each matched pair where exactly one side's type string contains an
 * uppercase "V": the local controller type or the device-reported type. A null list yields null.
 * Pairs with a null controller, null device info, or a null type string are skipped silently. Each
 * conflict carries one default resolution that reassigns the controller through the online
 * selection given to the constructor.
 */
using System.Runtime.CompilerServices;
using Syritia.ObjectStore;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using System.Collections.Generic;
using BelneVel.KrcOnline.OnlineSelection;
using BelneVel.KrcOnline.Properties;

namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    public class DifferentKrcTypeValidationRule : IValidationRule
    {
        public DifferentKrcTypeValidationRule(IOnlineSelection onlineSelection)
        {
            OnlineSelection = onlineSelection;
        }

        public IList<DeploymentConflict> Validate(List<KeyValuePair<IDeviceController, FullDeviceInfo>> matchedController)
        {
            if (matchedController == null)
            {
                return null;
            }

            var conflictList = new List<DeploymentConflict>();

            foreach (var controller in matchedController)
            {
		        var deviceController = controller.Key;
		        var deviceInfo = controller.Value;
                // Null keys, values and type strings are filtered first, because
                // ShouldBuildConflict calls Contains on both type strings.
                if ((deviceController != null) && (deviceInfo != null))
                {
                    if ((deviceController.ControllerType != null) && (deviceInfo.Type != null) &&
			            ShouldBuildConflict(deviceController, deviceInfo))
                    {
                        var conflict = BuildConflictAndResolutions(controller);
                        conflictList.Add(conflict);
                    }
                }
            }

            return conflictList;
        }

		private static bool ShouldBuildConflict(IDeviceController deviceController, FullDeviceInfo deviceInfo)
		{
		    // This is an exclusive-or on the ordinal, case-sensitive presence of "V". For example,
		    // "ABC" against "VABC" conflicts. "VA" against "VB" does not, and neither does "Av"
		    // against "AB", because the lowercase v does not count.
		    return ((deviceController.ControllerType.Contains("V") && !deviceInfo.Type.Contains("V")) ||
		            (!deviceController.ControllerType.Contains("V") && deviceInfo.Type.Contains("V")));
		}

	    public IOnlineSelection OnlineSelection { get; private set; }

        private DeploymentConflict BuildConflictAndResolutions(KeyValuePair<IDeviceController, FullDeviceInfo> matchedController)
        {
            // Unlike most other rules, this conflict is built without a number argument. The
            // message shows the controller's default name, then the local type, then the remote
            // type.
            var conflict = new DeploymentConflict(
		        Resources.DifferentKrcTypeTitle,
                string.Format(
			        Resources.DifferentKrcTypeDescription,
			        matchedController.Key.DefaultName(), matchedController.Key.ControllerType, matchedController.Value.Type),
                ConflictType.DifferentKrcTypes);

            // The resolution receives the whole controller/device pair together with the shared
            // online selection.
            var resolution = new ReassignController(matchedController, OnlineSelection)
                {IsDefault = true};
            
            conflict.AddResolution(resolution);
            return conflict;
        }
}
}
