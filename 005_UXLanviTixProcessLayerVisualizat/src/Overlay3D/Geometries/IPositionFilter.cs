/*
 * Reduces a position list to a subset. ZoomPositionsFilter feeds ScaleFactor and
 * TransformationToWorld into its spacing threshold.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries
{
    using System.Collections.Generic;
    using TelveVo.Create3D;

    public interface IPositionFilter
    {
        IList<IPosition> Filter(IList<IPosition> positions);

        double ScaleFactor { get; set; }

        Matrix? TransformationToWorld { get; set; }
    }
}
