/*
 * Extension helpers that keep fast measurement state in two places: a boolean flag in a device
 * controller's property tree, and a boolean signal map behavior named FastMeasurement on a
 * component's root node. This code only reads and writes the controller flag.
 * AdjustFastMeasurement brings the component into line by creating or removing that behavior, and
 * it finds an existing one through GetFastMeasurementSignalMap.
 */
using System;
using System.Linq;

using LanviTix.ProgrammingCore.Statements;

using TelveVo.Create3D;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace LanviTix.ObjectStoreMagic.SimObjectsHelpers
{
    public static class FastMeasurementHelper
    {
        private const string MeasurementChannelsRootPath = "MeasurementChannelsRoot";
        private const string FastMeasurementBehaviorName = "FastMeasurement";

        public static bool IsFastMeasurementActivated(this IDeviceController deviceController)
        {
            // Falls back to false when the property is absent, so an unset controller reads as
            // deactivated.
            return deviceController.PropertiesRoot.GetValue<bool>(MeasurementChannelsRootPath, false);
        }

        public static void SetFastMeasurement(this IDeviceController deviceController, bool activated)
        {
            deviceController.PropertiesRoot.SetValue(MeasurementChannelsRootPath, activated);
        }

        public static IBooleanSignalMap GetFastMeasurementSignalMap(this ISimComponent simComponent)
        {
            // An invalid component yields null, which AdjustFastMeasurement treats the same as no
            // map existing.
            if (!simComponent.IsValid)
                return null;

            // The name match ignores case, and with several matching maps only the first is
            // returned.
            return simComponent.Behaviors.OfType<IBooleanSignalMap>()
                .FirstOrDefault(map => FastMeasurementBehaviorName.Equals(map.Name, StringComparison.InvariantCultureIgnoreCase));
        }

        public static void AdjustFastMeasurement(this ISimComponent component, bool fastMeasurementActivated)
        {
            IBooleanSignalMap fastMeasurementSignalMap = component.GetFastMeasurementSignalMap();

            if (fastMeasurementActivated == false)
            {
                if (fastMeasurementSignalMap != null)
                {
                    // The map is detached from the root node before Destroy. When no map exists
                    // nothing happens, so repeated deactivation is harmless.
                    component.RootNode.RemoveBehavior(fastMeasurementSignalMap);
                    fastMeasurementSignalMap.Destroy();
                }
            }
            else if (fastMeasurementSignalMap == null)
            {
                // Reached only when activating with no map present; an existing map is kept
                // without resetting its name, indices or direction.
                var fastMeasurementSignalMap2 = (IBooleanSignalMap)component.RootNode.CreateBehaviorByType(BehaviorType.BooleanSignalMap);
                fastMeasurementSignalMap2.Name = FastMeasurementBehaviorName;
                fastMeasurementSignalMap2.SetPropertyValue("StartIndex", 1);
                fastMeasurementSignalMap2.SetPropertyValue("EndIndex", 8);
                fastMeasurementSignalMap2.TrySetDirection(SignalMapDirection.Out);

                var portsPropertyOnMap = fastMeasurementSignalMap2.GetProperty("Ports");
                if (portsPropertyOnMap != null)
                    portsPropertyOnMap.IsVisible = false;
            }
        }
    }
}
