using System.Collections.Generic;
using System.Linq;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The rules the project's nodes share for adding, moving and removing DTMs.
    /// </summary>
    internal static class ProjectNodeRules
    {
        /// <summary>
        /// Whether a DTM fits on a bus of the categories <paramref name="supported"/>: one of the categories the DTM requires
        /// is among them.
        /// </summary>
        internal static bool Fits(IEnumerable<IBusCategory> supported, IDtmProxy child, string parentName, ref string statusMessage)
        {
            var required = child.BusCategories.Where(c => c.Required).Select(c => c.BusCategoryValue).ToList();
            if (required.Count > 0 && supported.Where(c => c.Supported).Any(c => required.Contains(c.BusCategoryValue)))
            {
                return true;
            }

            statusMessage = string.Format("'{0}' does not fit on a bus of '{1}'.", child.Name, parentName);
            return false;
        }

        /// <summary>
        /// Whether <paramref name="child"/> can be added below <paramref name="parent"/> at all (a usable DTM, not the parent
        /// itself or one above it).
        /// </summary>
        internal static bool CanBeChild(IProjectNode parent, IProjectNode child, ref string statusMessage)
        {
            var dtm = child as IDtmProxy;
            if (dtm == null || dtm.IsRoot)
            {
                statusMessage = "Only DTMs can be added.";
                return false;
            }

            if (!parent.IsUsable || !dtm.IsUsable || !dtm.IsInstalled)
            {
                statusMessage = string.Format("'{0}' cannot be used here: its DTM is not installed.", dtm.IsInstalled ? parent.Name : dtm.Name);
                return false;
            }

            for (IProjectNode node = parent; node != null; node = node.Parent)
            {
                if (node == child)
                {
                    statusMessage = string.Format("'{0}' cannot be added below itself.", dtm.Name);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Whether <paramref name="child"/> is one of the DTMs right below <paramref name="parent"/>.
        /// </summary>
        internal static bool CanRemove(IProjectNode parent, IProjectNode child, ref string statusMessage)
        {
            var dtm = child as IDtmProxy;
            if (dtm == null || (dtm.Parent != parent && dtm.Parent?.Parent != parent))
            {
                statusMessage = "Only a DTM below this node can be removed.";
                return false;
            }

            if (dtm.IsExternalSynchronized)
            {
                statusMessage = string.Format("'{0}' is kept in step by an outside tool.", dtm.Name);
                return false;
            }

            return true;
        }

        internal static bool CanMove(IProjectNode parent, IDtmProxy child, IProjectNode target, ref string statusMessage)
        {
            return target != null && CanRemove(parent, child, ref statusMessage) && target.CanAdd(child, ref statusMessage);
        }

        internal static bool CanPaste(IProjectNode target, ref string statusMessage)
        {
            IDtmProxy clipboard = target.SyritiaFdtContainer?.ClipboardNode;
            if (clipboard == null)
            {
                statusMessage = "Nothing was copied or cut.";
                return false;
            }

            return target.CanAdd(clipboard, ref statusMessage);
        }
    }
}
