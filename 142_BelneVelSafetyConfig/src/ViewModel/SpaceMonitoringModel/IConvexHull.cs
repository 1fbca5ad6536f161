/*
 * Works on safety polygon nodes. It computes a convex hull, returning an int plus the hull nodes
 * through an out list. It groups duplicated nodes into arrays, and it tests the active nodes,
 * yielding plausibility error info.
 */
using System.Collections.Generic;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;

namespace BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel
{
    public interface IConvexHull
    {
        int CalcConvexHull(IList<ISafetyPolygonNode> activeNodes, out IList<ISafetyPolygonNode> convexHullNodes);

        IList<ISafetyPolygonNode[]> RemoveDuplicatedNodes(IList<ISafetyPolygonNode> nodes);

        IEnumerable<PlausibilityErrorInfo>  TestConvexHull(IList<ISafetyPolygonNode> activeNodes);
    }
}
