using System.Linq;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
    public static class SimComponentExtensions
    {
        public static bool IsOfType(this ISimComponent component, SafetySimComponentTypes type)
        {
            // Checking PropertyNames first avoids reading a property that may not exist; the value
            // must be a boxed int equal to the enum value.
            return component.PropertyNames.Contains(SafetyComponent.TypePropertyName) 
                   && component.GetProperty(SafetyComponent.TypePropertyName).Value.Equals((int)type);
        }

        public static bool IsSafetySimComponent(this ISimComponent component)
        {
            // Not guarded like the others: this relies on Category being present with a non-null
            // value.
            return component.GetProperty(SafetyComponent.CategoryPropertyName).Value.Equals(SafetyComponent.SafetyConfigurationCategory);
        }

        public static bool TryGetControllerId(this ISimComponent component, out string controllerId)
        {
            if (!component.PropertyNames.Contains(SafetyComponent.ControllerIdPropertyName))
            {
                controllerId = default;
                return false;
            }

            // The cast throws if the property holds something other than a string.
            controllerId = (string) component.GetProperty(SafetyComponent.ControllerIdPropertyName).Value;
            return true;
        }
    }
}
