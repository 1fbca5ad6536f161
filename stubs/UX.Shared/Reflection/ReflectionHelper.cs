// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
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
    }
}
