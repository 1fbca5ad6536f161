// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>The host's snap action on primitives (geometry of the scene).</summary>
    public static class SnapPrimitiveAction
    {
        /// <summary>Adds the node (when it is a visual object) and, when recursive, its children's visual objects.</summary>
        public static void AddChildrenRecursive(List<IVisualObject> list, ISimNode node, bool recursive)
        {
            if (node == null)
            {
                return;
            }

            if (node is IVisualObject visualObject && !list.Contains(visualObject))
            {
                list.Add(visualObject);
            }

            if (recursive && node.Children != null)
            {
                foreach (ISimNode child in node.Children)
                {
                    AddChildrenRecursive(list, child, true);
                }
            }
        }
    }
}
