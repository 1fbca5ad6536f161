/*
 * Builds snapper positions from an edge hit. Positions are made only when the handler is enabled
 * and the snap result's primitive is an edge with a line set; then every vertex of every line in
 * that set becomes one position, combined with the hit object's world matrix. GetSnapperPositions
 * chooses the case, GetPositionsFrom flattens the lines, and ConvertVectorToPosition builds each
 * position.
 */
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements.Snappers
{
    public class LineSnapResultHandler : ISnapResultHandler
    {
        public bool IsEnabled { get; set; } = true;

        public IList<ISnapperPosition> GetSnapperPositions(SnapResult snapResult)
        {
            var snapperPositions = new List<ISnapperPosition>();

            if (!IsEnabled)
            {
                return snapperPositions;
            }

            // If the visual object is not an ISimNode, this gives null, and the positions are then
            // built on the identity matrix instead of a world transform.
            var visualObject = snapResult.VisualObject as ISimNode;

            if (snapResult.GeoPrimitive is IEdge edge && edge.LineSet != null)
            {
                var positions = GetPositionsFrom(edge.LineSet, visualObject);
                snapperPositions.AddRange(positions);
            }

            return snapperPositions;
        }

        private ISnapperPosition ConvertVectorToPosition(Vector3 vector3, ISimNode node)
        {
            Matrix baseMatrix = Matrix.Identity;

            if (node != null)
            {
                baseMatrix = node.TransformationInWorld;
            }

            // The vertex fills the last constructor argument and the other three are default. The
            // node's world matrix is multiplied on the left of this matrix.
            var additionalMatrix = new Matrix(default, default, default, vector3);
            var result = baseMatrix * additionalMatrix;

            var position = new SnapperPosition
            {
                Position = result,
                Node = node
            };

            // The A vector of the combined matrix is stored as the position's surface normal.
            position.SurfaceNormals.Add(position.Position.GetA());

            return position;
        }

        private IEnumerable<ISnapperPosition> GetPositionsFrom(ILineSet lineSet, ISimNode node)
        {
            var positions = new List<ISnapperPosition>();

            if (lineSet == null)
            {
                return positions;
            }

            positions.AddRange(lineSet.Lines.SelectMany(lineSetLine => lineSetLine, (lineSetLine, vector3) => ConvertVectorToPosition(vector3, node)));

            return positions;
        }
    }
}
