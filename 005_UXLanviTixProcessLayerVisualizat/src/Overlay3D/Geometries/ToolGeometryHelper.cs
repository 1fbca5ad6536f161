/*
 * Copies the path's external-TCP flag, tool frame and approach axis onto every position, then
 * passes the positions to a tool geometry builder and returns the geometry it holds afterwards.
 * The property names written here must match the ones the builder reads from each position.
 */
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries
{
    public class ToolGeometryHelper
    {
        private const string ToolPropertyName = "Tool";

        /// <summary>
        ///     Creates the tool geometries.
        /// </summary>
        /// <param name="positions">The positions.</param>
        /// <param name="path">The path.</param>
        /// <param name="toolVisualizationBuilder">The tool visualization builder.</param>
        /// <returns>
        ///     The 3D geometry.
        /// </returns>
        public IList<GeometryModel3D> CreateToolGeometries(IList<IPosition> positions, ISnapperPath path,
            IToolGeometryBuilder toolVisualizationBuilder)
        {
            // Each null argument raises ArgumentException, with the parameter name as its message.
            if (path == null)
                throw new System.ArgumentException(nameof(path));

            if (positions == null)
                throw new System.ArgumentException(nameof(positions));

            if (toolVisualizationBuilder == null)
                throw new System.ArgumentException(nameof(toolVisualizationBuilder));

            // The properties have to be copied before Update, because the builder reads the tool
            // and approach axis from the first position and EXTERNALTCP from each one.
            PrepareToolVisualization(positions, path);
            toolVisualizationBuilder.Update(positions);
            return toolVisualizationBuilder.Geometries;
        }

        /// <summary>
        ///     Prepares the tool visualization.
        /// </summary>
        /// <param name="positions">The positions.</param>
        /// <param name="path">The path.</param>
        private void PrepareToolVisualization(IEnumerable<IPosition> positions, ISnapperPath path)
        {
            var externalTcp = path.GetPropertyValueOrDefault<bool>(SnapperPropertyNames.EXTERNALTCP);
            // Every position is cast to ISnapperPosition, so a position of any other type throws
            // InvalidCastException.
            positions.ForEach(x => ((ISnapperPosition) x).SetPropertyValue(SnapperPropertyNames.EXTERNALTCP, externalTcp));

            var tool = path.GetPropertyValueOrDefault<IRobotFrame>(ToolPropertyName);
            positions.ForEach(x => ((ISnapperPosition) x).SetPropertyValue(ToolPropertyName, tool));

            var approachAxis = path.GetPropertyValueOrDefault<int>("Approach Axis");
            positions.ForEach(x => ((ISnapperPosition) x).SetPropertyValue("Approach Axis", approachAxis));
        }
    }
}
