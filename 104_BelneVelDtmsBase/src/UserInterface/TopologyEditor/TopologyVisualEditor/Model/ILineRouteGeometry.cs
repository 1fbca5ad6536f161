/*
 * Operations on a whole line route: compressing it, checking collinearity with another route,
 * routing around a zone with a margin for a given topology type, and flattening it to points.
 */
namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.Model
{
    using System.Collections.Generic;
    using System.Windows;

    public interface ILineRouteGeometry
    {
        void AvoidLineZone(int zoneMargin, LineRoute lineRoute, TopologyType topologyType);

        void Compress();

        bool IsCollinear(LineRoute lineRoute);

        IList<Point> ToPoints();
    }
}
