// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    public static class ActionItemPropertiesExtensions
    {
        /// <summary>Runs the item for the given properties; the host hands them to the command's panel, here the item just runs.</summary>
        public static void Execute(this IActionItem actionItem, PropertyCollection properties)
        {
            actionItem.Execute();
        }
    }
}
