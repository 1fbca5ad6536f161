// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>Helpers of the host for its API objects.</summary>
    public static class Extensions
    {
        /// <summary>Whether the host object still exists (objects that are not host wrappers always do).</summary>
        public static bool IsValid(object item)
        {
            switch (item)
            {
                case null:
                    return false;
                case IStatement statement:
                    return statement.IsValid;
                case IWrapper wrapper:
                    return wrapper.IsValid;
                default:
                    return true;
            }
        }
    }
}
