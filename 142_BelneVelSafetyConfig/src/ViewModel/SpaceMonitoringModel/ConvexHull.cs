namespace BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel
{
    #region using directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CoreUtil.Attributes;
    using BelneVel.Interfaces.Safety;
    using JetBrains.Annotations;
    using PlausibilityCheck;

    #endregion

    /// <summary>
    /// Provides functions to calculate a convex hull and testing the the hull and it's linked functions.
    /// </summary>
    public class ConvexHull : IConvexHull
    {
        #region public fields

        /// <summary>
        /// Epsilon value for float comparison.
        /// </summary>
        public const double Epsilon = 1E-6;

        #endregion

        #region public methods

        /// <summary>
        /// Calculate the convex hull of the given nodes.
        /// </summary>
        /// <param name="activeNodes">List of nodes to calculate the convex hull from.</param>
        /// <param name="convexHullNodes">
        /// List of nodes that form the convex hull, closed by repeating the first node at the end.
        /// </param>
        /// <returns>The number of nodes based on <paramref name="activeNodes" /> that form a convex hull.</returns>
        public int CalcConvexHull(IList<ISafetyPolygonNode> activeNodes, out IList<ISafetyPolygonNode> convexHullNodes)
        {
            if (activeNodes == null)
            {
                throw new ArgumentNullException("activeNodes");
            }

            // Work on a copy so the swaps and the appended duplicate leave the caller's list
            // unchanged.
            var cornerList = activeNodes.ToList();

            if (activeNodes.Count == 0)
            {
                convexHullNodes = new List<ISafetyPolygonNode>();
                return -1;
            }

            var nodeCount = cornerList.Count - 1;
            var bottomRightIndex = 0;

            // find node with highest x value and, for equal x, lowest y value
            for (var i = 0; i < cornerList.Count; i++)
            {
                // The rightmost node, lowest on ties, is always a corner of the hull, so the wrap
                // can start there with heading 0.
                if (cornerList[i].X.Value > cornerList[bottomRightIndex].X.Value
                    || (EqualsEpsilon(cornerList[i].X.Value, cornerList[bottomRightIndex].X.Value) && cornerList[i].Y.Value < cornerList[bottomRightIndex].Y.Value))
                {
                    bottomRightIndex = i;
                }
            }

            // Index 0 holds the start, so the duplicate appended after the last node marks where
            // the wrap closes.
            SwapCorners(cornerList, bottomRightIndex, 0);

            // duplicate the first node so that the algorithm is easier to calculate
            cornerList.Add(cornerList[0]);

            var theta = 0.0;

            // if all breaks are finished but not all nodes are part of the convex hull the
            // cycle will be terminated with "break;" in the for loop
            for (var i = 0; i <= nodeCount; i++)
            {
                bottomRightIndex = 0;
                // Relative angles never reach 360, so any candidate replaces this start value.
                var dTmpAngle = 360.0;

                for (var j = i + 1; j <= nodeCount + 1; j++)
                {
                    // The angle is measured counterclockwise from the current heading. Wrapping
                    // negative values keeps every candidate in [0,360).
                    var tempTheta = GetThetaAngle(cornerList[i], cornerList[j]) - theta;

                    if (tempTheta < 0.0)
                    {
                        tempTheta += 360.0;
                    }

                    // calculate which node has the same angle between i and j and when found take
                    // the node with lower distance
                    if (EqualsEpsilon(tempTheta, dTmpAngle) && GetDistance(cornerList[i], cornerList[j]) < GetDistance(cornerList[i], cornerList[bottomRightIndex]))
                    {
                        bottomRightIndex = j;
                    }

                    // calculate the node with the smallest angle between i and j
                    if (tempTheta < dTmpAngle)
                    {
                        // skip comparing the start point with its duplicate at the end of the list
                        if (i == 0 && j == nodeCount + 1)
                        {
                            continue;
                        }

                        bottomRightIndex = j;
                        dTmpAngle = tempTheta;
                    }
                }

                // save the total theta from beginning to the current minimal theta for the next cycle
                theta += dTmpAngle;
                // Keep the accumulated heading within one turn.
                if (theta > 360.0)
                {
                    theta -= 360.0;
                }

                // break condition when the algorithm did not change and thus the convex hull is
                // found
                if (bottomRightIndex != nodeCount + 1)
                {
                    // swap the node with the smallest angle to be behind the currently checked one
                    SwapCorners(cornerList, bottomRightIndex, i + 1);
                }
                else
                {
                    // Nodes 0..i are the hull corners. The returned list is one longer because the
                    // first node is repeated at the end.
                    var validNodes = i + 1;

                    convexHullNodes = cornerList.GetRange(0, validNodes);
                    convexHullNodes.Add(cornerList[0]);

                    return validNodes;
                }
            }

            // Reached when the duplicate was never chosen. -1 never equals a list count.
            convexHullNodes = new List<ISafetyPolygonNode>();

            return -1;
        }

        /// <summary>
        /// Goes through the nodes when the occupy the same space the duplicates will be removed from <paramref name="nodes" />.
        /// </summary>
        /// <param name="nodes">Nodes to check.</param>
        /// <returns>
        /// List of the removed nodes. Should be used to set the highlighting property. Each array element has 2 entries:
        /// First - duplicate which was removed, Second - master node.
        /// </returns>
        public IList<ISafetyPolygonNode[]> RemoveDuplicatedNodes(IList<ISafetyPolygonNode> nodes)
        {
            if (nodes == null)
            {
                throw new ArgumentNullException("nodes");
            }

            var duplicatedNodes = new List<ISafetyPolygonNode[]>(nodes.Count);

            for (var i = 1; i < nodes.Count; i++)
            {
                for (var j = 0; j < i; j++)
                {
                    if (EqualsEpsilon(nodes[j].X.Value, nodes[i].X.Value) && EqualsEpsilon(nodes[j].Y.Value, nodes[i].Y.Value))
                    {
                        duplicatedNodes.Add(new[] {nodes[i], nodes[j]});
                        // The first occurrence is kept and later matches are removed from the
                        // caller's list. Decrementing i makes the next outer pass check the node
                        // that moved into position i.
                        nodes.RemoveAt(i--);
                    }
                }
            }

            return duplicatedNodes;
        }

        /// <summary>
        /// Test the given nodes and returns the error messages if found some.
        /// </summary>
        /// <param name="activeNodes">List of nodes to check.</param>
        /// <returns>Error message list.</returns>
        public IEnumerable<PlausibilityErrorInfo> TestConvexHull(IList<ISafetyPolygonNode> activeNodes)
        {
            var msgList = new List<PlausibilityErrorInfo>();

            IList<ISafetyPolygonNode> cornerList;

            // The counts match only when every given node is a hull corner, that is, the area is
            // convex with no inner node. An empty list returns -1 and therefore fails here too.
            if (CalcConvexHull(activeNodes, out cornerList) != activeNodes.Count)
            {
                msgList.Add(new PlausibilityErrorInfo("Plausi_CellSpace_ConvexHull"));
                return msgList;
            }

            // Count - 1 leaves out the closing repeat of the first node, and each pair is checked
            // once. A distance of exactly 10 units passes.
            for (var i = 0; i < cornerList.Count - 1; i++)
            {
                for (var j = i + 1; j < cornerList.Count - 1; j++)
                {
                    if (i != j && !TestMinimumCornerDistance(cornerList[i], cornerList[j], 10.0))
                    {
                        msgList.Add(new PlausibilityErrorInfo("Plausi_CellSpace_MinCornerDistanceWithParam", cornerList[i].Name, cornerList[j].Name));
                    }
                }
            }

            // Count < 4 means fewer than three corners plus the closing repeat. It short-circuits
            // before CalcArea, which throws for such lists. Corners on one line pass the count but
            // give zero area.
            if (cornerList.Count < 4 || EqualsNull(CalcArea(cornerList)))
            {
                msgList.Add(new PlausibilityErrorInfo("Plausi_CellSpace_AreaIsEmpty"));
            }

            return msgList;
        }

        #endregion

        #region internal methods

        /// <summary>
        /// Calculates the area of the given list of nodes.
        /// </summary>
        /// <param name="closedHull">List of nodes of the hull. The convex hull <see cref="ConvexHull.CalcConvexHull" /> is calculated for.</param>
        /// <returns>The calculated area.</returns>
        internal static double CalcArea([NotNull] IList<ISafetyPolygonNode> closedHull)
        {
            if (closedHull == null)
            {
                throw new ArgumentNullException("closedHull");
            }

            if (closedHull.Count < 4)
            {
                throw new InvalidOperationException("closedHull must have at least four elements; ie a triangle");
            }

            var dArea = 0.0;

            for (var i = 0; i < closedHull.Count - 1; i++)
            {
                // Shoelace formula, where the closing repeat supplies the last edge. The square
                // (0,0),(10,0),(10,10),(0,10),(0,0) sums 0+100+100+0 = 200, giving area 100. Abs
                // makes the result independent of orientation.
                dArea += closedHull[i].X.Value * closedHull[i + 1].Y.Value - closedHull[i + 1].X.Value * closedHull[i].Y.Value;
            }

            return Math.Abs(dArea) / 2.0;
        }

        /// <summary>
        /// Compare the value passed against a double epsilon.
        /// </summary>
        /// <param name="value1">First value to compare.</param>
        /// <param name="value2">Second value to compare.</param>
        /// <returns><em>True</em> if the values are equal else <em>False</em>.</returns>
        [ExcludeFromAutomaticTest]
        internal static bool EqualsEpsilon(double value1, double value2)
        {
            // The tolerance is absolute, so it is 1E-6 regardless of coordinate magnitude.
            return Math.Abs(value1 - value2) < Epsilon;
        }

        /// <summary>
        /// Compare the value passed against a double epsilon.
        /// </summary>
        /// <param name="value1">Value to compare.</param>
        /// <returns><em>True</em> if the value is zero else <em>False</em>.</returns>
        [ExcludeFromAutomaticTest]
        internal static bool EqualsNull(double value1)
        {
            return Math.Abs(value1) < Epsilon;
        }

        /// <summary>
        /// Calculates the distance between <paramref name="corner1" /> and <paramref name="corner2" />.
        /// </summary>
        /// <param name="corner1">First corner/point.</param>
        /// <param name="corner2">Second corner/point.</param>
        /// <returns>The distance between this two points.</returns>
        internal static double GetDistance([NotNull] ISafetySpacePoint corner1, [NotNull] ISafetySpacePoint corner2)
        {
            if (corner1 == null)
            {
                throw new ArgumentNullException("corner1");
            }

            if (corner2 == null)
            {
                throw new ArgumentNullException("corner2");
            }

            var dX = corner1.X.Value - corner2.X.Value;
            var dY = corner1.Y.Value - corner2.Y.Value;

            return Math.Sqrt(dX * dX + dY * dY);
        }

        /// <summary>
        /// Gets the angle theta of the given hull nodes.
        /// </summary>
        /// <param name="pt1">First hull node.</param>
        /// <param name="pt2">Second hull node.</param>
        /// <returns>The angle between the given points.</returns>
        internal static double GetThetaAngle([NotNull] ISafetySpacePoint pt1, [NotNull] ISafetySpacePoint pt2)
        {
            if (pt1 == null)
            {
                throw new ArgumentNullException("pt1");
            }

            if (pt2 == null)
            {
                throw new ArgumentNullException("pt2");
            }

            var dx = pt2.X.Value - pt1.X.Value;
            var dy = pt2.Y.Value - pt1.Y.Value;
            var absx = Math.Abs(dx);
            var absy = Math.Abs(dy);
            var testD = absx + absy;
            // Pseudo-angle instead of Atan2. dy/(|dx|+|dy|) lies in [-1,1], and the branches below
            // move it into one quadrant each. The result lies in [0,360) and sorts the same way as
            // the true angle, but the values differ. For example, (2,1) gives 30 rather than 26.6,
            // (-1,1) gives 135 and (1,-1) gives 315. Coincident points yield 0.
            var dTheta = EqualsEpsilon(testD, 0.0) ? 0.0 : dy / testD;

            if (dx < 0.0)
            {
                dTheta = 2.0 - dTheta;
            }
            else if (dy < 0.0)
            {
                dTheta = 4.0 + dTheta;
            }

            return dTheta * 90.0;
        }

        /// <summary>
        /// This method swaps the two defined nodes in <paramref name="cornerList" />.
        /// </summary>
        /// <param name="cornerList">List of nodes on that try to swap 2 entries. May be modified.</param>
        /// <param name="first">Node 1 to swap.</param>
        /// <param name="second">Node 2 to swap.</param>
        internal static void SwapCorners([NotNull] IList<ISafetyPolygonNode> cornerList, int first, int second)
        {
            if (cornerList == null)
            {
                throw new ArgumentNullException("cornerList");
            }

            if (first != second)
            {
                var tempValue = cornerList[first];

                cornerList[first] = cornerList[second];
                cornerList[second] = tempValue;
            }
        }

        /// <summary>
        /// Checks if the minimum distance is hurted.
        /// </summary>
        /// <param name="firstNode">First node.</param>
        /// <param name="secondNode">Second node.</param>
        /// <param name="minimumDistance">Minimal distance to check.</param>
        /// <returns><em>True</em> if the distance is more or equal to <paramref name="minimumDistance" />.</returns>
        internal static bool TestMinimumCornerDistance([NotNull] ISafetySpacePoint firstNode, [NotNull] ISafetySpacePoint secondNode, double minimumDistance)
        {
            if (firstNode == null)
            {
                throw new ArgumentNullException("firstNode");
            }

            if (secondNode == null)
            {
                throw new ArgumentNullException("secondNode");
            }

            if (minimumDistance <= 0.0)
            {
                throw new ArgumentException("minimumDistance");
            }

            return GetDistance(firstNode, secondNode) >= minimumDistance;
        }

        #endregion
    }
}
