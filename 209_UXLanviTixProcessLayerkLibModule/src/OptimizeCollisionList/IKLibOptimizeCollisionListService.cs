/*
 * Contract that computes two node lists, returned as the pair nodesA and nodesB, for a collision
 * detector from an iteration count and a termination condition.
 */
using System.Collections.Generic;
using LANDALIA.klib.kcollisionutils;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.kLibModules.OptimizeCollisionList
{
    public interface IKLibOptimizeCollisionListService
    {
        (IList<NodeListEntry> nodesA, IList<NodeListEntry> nodesB) CalculateNodes(ICollisionDetector collisionDetector, int iterations, CollisionCheckTermination termination);
    }
}
