/*
 * Holds one distance or collision result in the host's collision-record form. One constructor
 * reads a KLib calculator directly: it calculates the distance, copies both closest points, and
 * treats the result as a minimum distance when the distance is positive. The other constructor
 * takes values computed elsewhere and leaves IsMinimumDistance false. Feature, geometry set and
 * intersection members throw NotImplementedException.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UX.LanviTix.ProcessLayer.kLibModules.Extensions;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator
{
    /// <summary>
    /// ICollisionRecord implementation for KLibCollissionDetector.
    /// Converts Landalia.Klib Distance to ICollisionRecord
    /// </summary>
    internal class KLibCollisionRecord : ICollisionRecord
    {
        private readonly double _distance;
        private readonly bool _isMinimumDistance;
        private readonly ISimNode _nodeA;
        private readonly ISimNode _nodeB;
        private readonly Vector3 _pointA;
        private readonly Vector3 _pointB;
        

        /// <summary>
        /// calcDistance is called before getResult so that the result reflects this calculation.
        /// </summary>
        public KLibCollisionRecord(LANDALIA.klib.kdist.BaseDistanceCalculator distCalc, IList<ISimNode> allNodes)
        {
            _distance = distCalc.calcDistance();
            var pA = distCalc.getResult().getClosestPointFirst();
            var pB = distCalc.getResult().getClosestPointSecond();
            _pointA = new Vector3(pA.getX(), pA.getY(), pA.getZ());
            _pointB = new Vector3(pB.getX(), pB.getY(), pB.getZ());
            // Example: a distance of 2.5 gives true, while 0 or any negative value gives false.
            _isMinimumDistance = _distance > 0;

            // Find simnodes of the geometric nodes in the result -> might be a bit slow
            if (_distance <= 0)
            {
                // Host nodes are looked up only when the distance is 0 or less; for positive
                // distances NodeA and NodeB stay null. First throws InvalidOperationException if
                // allNodes has no node whose ToGNodeID matches.
                _nodeA = allNodes.First(x => x.ToGNodeID() == distCalc.getResult().getGeometricNode1().getID().getName());
                _nodeB = allNodes.First(x => x.ToGNodeID() == distCalc.getResult().getGeometricNode2().getID().getName());
            }
        }

        /// <summary>
        /// KLibCollisionDetector uses this constructor both for records with distance -1 and null
        /// nodes and for computed results. It does not assign IsMinimumDistance.
        /// </summary>
        public KLibCollisionRecord(double distance, Vector3 pointA, Vector3 pointB, ISimNode? nodeA, ISimNode? nodeB)
        {
            _distance = distance;
            _pointA = pointA;
            _pointB = pointB;
            _nodeA = nodeA;
            _nodeB = nodeB;
        }

        public ISimNode NodeA => _nodeA;

        public IFeature FeatureA => throw new System.NotImplementedException();

        public IGeometrySet GeometrySetA => throw new System.NotImplementedException();

        public Vector3 PointA => _pointA;

        public ISimNode NodeB => _nodeB;

        public IFeature FeatureB => throw new System.NotImplementedException();

        public IGeometrySet GeometrySetB => throw new System.NotImplementedException();

        public Vector3 PointB => _pointB; 

        public bool IsMinimumDistance => _isMinimumDistance;

        public double Distance => _distance;

        public ReadOnlyCollection<IntersectingGeometry> Intersections => throw new System.NotImplementedException();
    }
}
