// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Reflection;

namespace TelveVo.UX.Shared.Reflection
{
    public static partial class ReflectionHelper
    {
        /// <summary>
        /// Sets the named property of the target, public or not.
        /// </summary>
        public static void SetValue(this object target, string propertyName, object value)
        {
            var property = target.GetType().GetProperty(propertyName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            property?.SetValue(target, value);
        }

        /// <summary>
        /// Reads the named property of the target, public or not; null when it has none.
        /// </summary>
        public static object GetValue(this object target, string propertyName)
        {
            var property = target?.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return property?.GetValue(target);
        }
    }
}
