/*
 * Draws tool-geometry previews at every position of a snapper pipeline path. UpdateVisualization
 * gathers the positions of all filtered segments, adds the focused segment's positions if that
 * segment is not among them, and appends the geometries built by the helper to GeometryModel3D.
 * Nothing is drawn when the ShowTool action property is false or the path has no filtered
 * segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements
{
    public class SnapperPipelineToolPreviewVisualizer : SnapperPipelinePathVizualizerBase
    {
        protected ToolGeometryBuilder ToolVisualizationBuilder;
        private readonly IList<IProperty> actionProperties;
        private readonly ToolGeometryHelper helper = new ToolGeometryHelper();

        public SnapperPipelineToolPreviewVisualizer(IList<IProperty> actionProperties)
        {
            this.actionProperties = actionProperties ?? throw new ArgumentNullException(nameof(actionProperties));
        }

        protected override void UpdateVisualization()
        {
            if (!UpdateVisualizationPreChecks())
            {
                return;
            }

            var positions = Path.FilteredSegments.SelectMany(x => x.Positions).ToList<IPosition>();

            // The focused segment is added only when it is not already a filtered segment, so its
            // positions are not drawn twice.
            if (FilteredFocusedSegment?.Positions != null &&
                !Path.FilteredSegments.Contains(FilteredFocusedSegment))
            {
                positions.AddRange(FilteredFocusedSegment.Positions);
            }

            // The builder is created on first use and reused on later updates. Because the field
            // is protected, a subclass can set it beforehand.
            ToolVisualizationBuilder = ToolVisualizationBuilder ?? new ToolGeometryBuilder();
            GeometryModel3D.AddRange(helper.CreateToolGeometries(positions, Path, ToolVisualizationBuilder));
        }

        private bool UpdateVisualizationPreChecks()
        {
            // If the property list is null or has no ShowTool entry, the value falls back to true
            // and the tool is drawn. A present value must be a bool or the cast throws.
            if (!(bool)(actionProperties?.FirstOrDefault(x => ((INamed) x).Name == TeachProperties.ShowTool)?.Value ?? true))
            {
                return false;
            }

            return Path?.FilteredSegments != null;
        }
    }
}
