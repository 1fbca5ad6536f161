/*
 * Extension helpers shared by the node classes. GetNode finds a reusable child by logical name and
 * type during refreshes. GetResourceNode walks up the parent chain to the nearest resource node,
 * and GetAllChilds walks down the tree depth-first. The IsMpObjectValid overloads probe a COM
 * wrapper by reading one property: a COMException means the underlying project object is gone, and
 * callers then look it up again by name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using SYRITIALib;

using BelneVel.AtomsServices;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes;

using Configuration = SYRITIALib.Configuration;
using Resource = SYRITIALib.Resource;
using Task = SYRITIALib.Task;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    internal static class MpExtensions
    {
        public static T GetNode<T>(this IEnumerable<MpNodeBase> nodes, string logicalName)
            where T : MpNodeBase
        {
            // Filters by name first, then takes the first node of type T among those; returns null
            // when no node with that name is of type T.
            return nodes.Where(n => n.LogicalName == logicalName).FirstOrDefault(n => n is T) as T;
        }

        public static ResourceNode GetResourceNode(this IMpNode node)
        {
            IMpNode curNode = node;
            // Starts with the node itself, so a resource node returns itself; the result is null
            // when neither the node nor any ancestor is a resource node.
            while (curNode != null)
            {
                var resNode = curNode as ResourceNode;
                if (resNode != null)
                {
                    return resNode;
                }

                curNode = curNode.Parent;
            }

            return null;
        }

        public static bool IsMpObjectValid(this SYRITIALib.Configuration o)
        {
            try
            {
                // The value is discarded; only whether the property read throws matters.
                string temp = o.LogicalName;
                return true;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
        }

        public static bool IsMpObjectValid(this Resource o)
        {
            try
            {
                string temp = o.LogicalName;
                return true;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
        }

        public static bool IsMpObjectValid(this Pou o)
        {
            try
            {
                string temp = o.LogicalName;
                return true;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
        }

        public static bool IsMpObjectValid(this Task o)
        {
            try
            {
                string temp = o.LogicalName;
                return true;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
        }

        public static bool IsMpObjectValid(this Variables o)
        {
            try
            {
                string temp = o.LogicalName;
                return true;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
        }

        public static bool IsMpObjectValid(this Variable o)
        {
            try
            {
                // Variables are probed through Id rather than a logical name.
                int temp = o.Id;
                return true;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
        }

        public static bool IsMpObjectValid(this ProgramInstance o)
        {
            try
            {
                string temp = o.LogicalName;
                return true;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
        }

        public static bool IsMpObjectValid(this FbInstance o)
        {
            try
            {
                string temp = o.LogicalName;
                return true;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
        }

        public static bool IsMpObjectValid(this Hardware o)
        {
            try
            {
                string temp = o.LogicalName;
                return true;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
        }

        /// <summary>
        /// Iterates through all subnodes of the current node.
        /// </summary>
        /// <param name="node">The node whose subnodes are to be iterated.</param>
        /// <returns>Enumerated subnodes.</returns>
        public static IEnumerable<IMpNode> GetAllChilds(this IMpNode node)
        {
            // Pre-order and lazy, and the starting node itself is not yielded. For a node with
            // children B and D, where B has child C, the order is B, C, D.
            foreach (var subNode in node.SubNodes)
            {
                yield return subNode;

                foreach (var subNode2 in subNode.GetAllChilds())
                {
                    yield return subNode2;
                }
            }
        }
    }
}
