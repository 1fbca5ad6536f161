// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Reflection;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    public static class ActionItemExtensions
    {
        /// <summary>
        /// Runs a command with the arguments a script passes: through the command's own
        /// Execute(PropertyCollection) when it has one, else as Execute().
        /// </summary>
        public static void Execute(this IActionItem item, PropertyCollection args)
        {
            var method = item.GetType().GetMethod("Execute", BindingFlags.Public | BindingFlags.Instance, null, new[] { typeof(PropertyCollection) }, null);
            if (method != null)
            {
                method.Invoke(item, new object[] { args });
                return;
            }

            item.Execute();
        }
    }
}
