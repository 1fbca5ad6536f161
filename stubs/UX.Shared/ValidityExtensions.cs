// Stand-in for the 3D host's UI library (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>Null for host objects that have been deleted (IsValid false).</summary>
    public static class ValidityExtensions
    {
        public static T ValidOrDefault<T>(this T item)
            where T : class
        {
            if (item == null)
            {
                return null;
            }

            var isValid = item.GetType().GetProperty("IsValid", typeof(bool));
            if (isValid != null && isValid.GetIndexParameters().Length == 0 && !(bool)isValid.GetValue(item))
            {
                return null;
            }

            return item;
        }
    }
}
