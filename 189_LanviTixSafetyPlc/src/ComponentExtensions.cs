using TelveVo.Create3D;

namespace LanviTix.SafetyPlc
{
    /// <summary>
    /// Offers extenstions to component.
    /// </summary>
    public static class ComponentExtensions
    {
        /// <summary>
        /// Returns a flag if the given component is a safety plc.
        /// </summary>
        /// <param name="component">The given ISimComponent</param>
        /// <returns>True if the component is a safety plc, else false.</returns>
        public static bool IsSafetyPlc(this ISimComponent component)
        {
            // A missing property, a property of another type or a null component all count as not
            // a safety plc.
            return component?.GetProperty(SafetyPlc.IsSafetyPlcComponentPropertyName) is IProperty<bool> property && property.Value;
        }

        /// <summary>
        /// Returns a flag if the given component is a safety plc dummy.
        /// </summary>
        /// <param name="component">The given ISimComponent</param>
        /// <returns>True if the component is a safety plc dummy, else false.</returns>
        public static bool IsSafetyPlcDummy(this ISimComponent component)
        {
            // A dummy must also carry the safety plc flag; the dummy flag alone is not enough, and
            // a missing dummy property yields false.
            if (component.IsSafetyPlc() && component?.GetProperty(SafetyPlcDummy.IsSafetyPlcDummyComponentPropertyName) is IProperty<bool> property)
            {
                return property.Value;
            }

            return false;
        }
    }
}
