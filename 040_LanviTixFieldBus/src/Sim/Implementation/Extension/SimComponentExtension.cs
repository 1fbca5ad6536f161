/*
 * Component identity helpers. A component's key is its device-controller system path, falling back
 * to its name when that path is null. Two components match when their keys are equal, and two
 * nulls match.
 */
using TelveVo.Create3D;

namespace LanviTix.FieldBus.Sim.Implementation.Extension
{
    public static class SimComponentExtension
    {
        public static string CreateKey(this ISimComponent simComponent)
        {
            return simComponent.GetWoVSystemPath("WoVDeviceControllerSystemPath") ?? simComponent.Name;
        }
	
        public static bool IsSameComponent(this ISimComponent componentA,
            ISimComponent componentB)
        {
            return componentA?.CreateKey() == componentB?.CreateKey();
        }

        public static bool IsValid(this ISimComponent simComponentLeft)
        {
            return simComponentLeft != null && simComponentLeft.IsValid;
        }
    }
}
