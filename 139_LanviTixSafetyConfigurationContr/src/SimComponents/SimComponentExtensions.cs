/*
 * Reads the hidden tag properties that mark safety components, which the wrappers' lookups and
 * factories rely on. Each check first makes sure the property name is present, so untagged
 * components give false instead of failing.
 */
using System.Linq;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
    public static class SimComponentExtensions
    {
        public static bool IsOfType(this ISimComponent component, SafetySimComponentTypes type)
        {
            // Compares with the type as a boxed int, so it matches only the int that
            // SetTypeProperty writes.
            return component.PropertyNames.Contains(SafetyComponent.TypePropertyName) 
                   && component.GetProperty(SafetyComponent.TypePropertyName).Value.Equals((int)type);
        }

        public static bool IsSafetySimComponent(this ISimComponent component)
        {
            // Guarded like the others: a missing Category or a null value yields false.
            return component.PropertyNames.Contains(SafetyComponent.CategoryPropertyName)
                   && Equals(component.GetProperty(SafetyComponent.CategoryPropertyName).Value, SafetyComponent.SafetyConfigurationCategory);
        }

        public static bool TryGetControllerId(this ISimComponent component, out string controllerId)
        {
            if (!component.PropertyNames.Contains(SafetyComponent.ControllerIdPropertyName))
            {
                controllerId = default;
                return false;
            }

            // A non-string value would throw InvalidCastException, while a null value still
            // returns true with a null id.
            controllerId = (string) component.GetProperty(SafetyComponent.ControllerIdPropertyName).Value;
            return true;
        }
    }
}
