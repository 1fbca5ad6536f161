/*
 * Helper extensions for the Create3D node tree and KLib scenes: collecting all descendants of a
 * node level by level, counting triangles and lines in components, finding the topmost node below
 * the world root, building the node ids that KLibListener matches against KLib node names, null
 * checks, and a routine that sweeps every joint of a PhysicsScene on screen. All members are
 * static and keep no fields, so nothing is shared between calls. IsNullOrEmpty drives the
 * descendant walk, and NotNull is used by ToVectorN for argument checks.
 */
namespace UX.LanviTix.ProcessLayer.kLibModules.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using LANDALIA.klib.kdisplay;
    using LANDALIA.klib.kkin;
    using TelveVo.Create3D;

    /// <summary>
    /// Extensions for collection- and misc- tests.
    /// </summary>
    public static class KLibUtilityExtensions
    {
        #region Public Methods and Operators

        /// <summary>
        /// Collects descendants breadth first: the direct children, then their children, until a
        /// level has none. The node itself is not included, each call returns a new list the caller
        /// may change, and a null node gives an empty list. For A with children B and C and with D
        /// under B, the result is B, C, D.
        /// </summary>
        public static IList<ISimNode> AllChildNodes(this ISimNode simNode)
        {
            List<ISimNode> resultList = new List<ISimNode>();
            if (simNode == null)
            {
                return resultList;
            }

            List<ISimNode> currentLevelChildren = simNode.Children.ToList();
            resultList.AddRange(currentLevelChildren);

            while (!IsNullOrEmpty(currentLevelChildren))
            {
                List<ISimNode> nextLevelChildren = new List<ISimNode>();

                foreach (var node in currentLevelChildren)
                {
                    // IsNullOrEmpty also treats a null Children collection as having no children,
                    // so such a node ends its branch of the walk.
                    if (!IsNullOrEmpty(node.Children))
                    {
                        resultList.AddRange(node.Children);
                        nextLevelChildren.AddRange(node.Children);
                    }
                }

                currentLevelChildren = nextLevelChildren;
            }

            return resultList;
        }

        /// <summary>
        /// Returns the Count of all triangles and lines in all nodes and node children inside the list.
        /// </summary>
        /// <param name="components">
        /// The list of <code>ISimComponents</code>.
        /// </param>
        /// <returns>
        /// Count of all triangles and lines.
        /// </returns>
        public static int CountOfTrianglesAndLines(this IList<ISimComponent> components)
        {
            // A null list counts as zero.
            if (components == null)
            {
                return 0;
            }

            int triangleAndLineCountOfNodes = 0;
            List<IGeometrySet> geometrySetList = new List<IGeometrySet>();
            foreach (ISimComponent component in components)
            {
                // Only the nodes listed in component.Nodes are read; their children are not
                // visited here.
                foreach (ISimNode node in component.Nodes)
                {
                    geometrySetList.AddRange(node.Geometry.GeometrySets);
                }
            }

            foreach (IGeometrySet geometrySet in geometrySetList)
            {
                // The two checks are separate, so a set that is both a line set and a triangle set
                // adds both counts; a set with 12 triangles plus another with 4 lines sums to 16.
                if (geometrySet is ILineSet lineSet)
                {
                    triangleAndLineCountOfNodes += lineSet.LineCount;
                }

                if (geometrySet is ITriangleSet triangleSet)
                {
                    triangleAndLineCountOfNodes += triangleSet.TriangleCount;
                }
            }

            return triangleAndLineCountOfNodes;
        }

        /// <summary>
        /// Climbs parents until the next parent is the world root and returns that node; for world
        /// root, then A, then B, then C, starting at C returns A.
        /// </summary>
        public static ISimNode GetLastParentNode(this ISimNode simNode)
        {
            var parentNode = simNode;
            while (!parentNode.Parent.IsWorldRootNode)
            {
                parentNode = parentNode.Parent;
            }

            return parentNode;
        }

        /// <summary>
        /// Returns true if the provided IEnumerable is null or empty.
        /// </summary>
        /// <param name="this"></param>
        /// <returns></returns>
        public static bool IsNullOrEmpty(this System.Collections.IEnumerable @this)
        {
            // Only asks the enumerator for its first element, so a long or lazy sequence is not
            // walked in full.
            return @this == null || !@this.GetEnumerator().MoveNext();
        }

        /// <summary>
        /// Just for testing purposes. Moves every joint.
        /// </summary>
        /// <param name="scene">
        /// A complete physical scene to display that shows gets creates and sets tool and workpiece.
        /// </param>
        /// <param name="delay">
        /// Time between joint movements. 1000 is pretty slow.
        /// </param>
        public static void MoveJoints(this PhysicsScene scene, int delay)
        {
            if (scene == null)
            {
                return;
            }

            // Opens a display of the scene root, viewed from (0, 10000, 0) towards the origin with
            // z pointing up.
            LANDALIA.klib.kdisplay.Display display = Display.createRef();

            // display our scene
            display.display(scene.getRoot());

            // set viewpoint
            display.setViewpoint(new LANDALIA.klib.kcore.Vector3(0, 10000, 0), new LANDALIA.klib.kcore.Vector3(0, 0, 0), new LANDALIA.klib.kcore.Vector3(0, 0, 1), true);

            // iterate over all Joints and move them
            foreach (KinematicsStructure kinematicsStructure in scene.getKinematicsStructures())
            {
                foreach (Joint joint in kinematicsStructure.getJoints())
                {
                    double currentValue = joint.getValue();
                    // Each joint is swept in steps of a hundredth of its limit range: up from its
                    // current value to the upper limit, down to the lower limit, then back up
                    // towards the start. With limits 0 to 100 and a current value of 40 the step
                    // is 1 and the joint moves 60 + 100 + 40 = 200 times, so a delay of 1000
                    // blocks the calling thread for about 200 s on that joint.
                    double step = (joint.getPosLimits().upper() - joint.getPosLimits().lower()) / 100;

                    for (var i = currentValue; i < joint.getPosLimits().upper(); i += step)
                    {
                        joint.setValue(i);
                        Thread.Sleep(delay);
                    }

                    for (var i = joint.getPosLimits().upper(); i > joint.getPosLimits().lower(); i -= step)
                    {
                        joint.setValue(i);
                        Thread.Sleep(delay);
                    }

                    for (var i = joint.getPosLimits().lower(); i < currentValue; i += step)
                    {
                        joint.setValue(i);
                        Thread.Sleep(delay);
                    }
                }
            }
        }

        /// <summary>
        /// Throws ArgumentNullException carrying the given parameter name when value is null;
        /// otherwise it returns without effect.
        /// </summary>
        public static void NotNull<T>([ValidatedNotNull] this T value, string name) where T : class
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        /// <summary>
        /// Builds the id that KLibListener compares with KLib GeometricNode names: "ROOT" for the
        /// world root, otherwise the component name, "§" and the node name, so component "Robot"
        /// with node "Link1" gives "Robot§Link1". A null node gives an empty string.
        /// </summary>
        public static string ToGNodeID(this ISimNode simNode)
        {
            if (simNode == null)
            {
                return "";
            }

            return simNode.IsWorldRootNode ? "ROOT" : simNode.Component.Name + "§" + simNode.Name;
        }

        #endregion
    }

    /// <summary>
    /// Empty marker attribute; in this code its only use is on the value parameter of NotNull.
    /// </summary>
    public sealed class ValidatedNotNullAttribute : Attribute
    {
    }
}
