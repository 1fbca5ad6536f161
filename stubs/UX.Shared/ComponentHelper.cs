// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using System.Linq;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    public static class ComponentHelper
    {
        /// <summary>
        /// Finds a node from its reference "Component" or "Component::Node" among the components of
        /// the world; null when there is none.
        /// </summary>
        public static ISimNode ResolveNode(IApplication application, string reference)
        {
            if (application?.World == null || string.IsNullOrEmpty(reference))
            {
                return null;
            }

            string[] parts = reference.Split(new[] { "::" }, 2, StringSplitOptions.None);
            ISimComponent component = application.World.Components.FirstOrDefault(c => c.Name == parts[0]);
            if (component == null)
            {
                return null;
            }

            return parts.Length == 1 ? component.RootNode : component.Nodes.FirstOrDefault(n => n.Name == parts[1]);
        }
    }
}
