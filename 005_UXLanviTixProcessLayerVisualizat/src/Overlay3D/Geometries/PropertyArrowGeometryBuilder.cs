/*
 * Arrow builder whose arrows are the direction vectors held in named position properties, one
 * color per property name.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries
{
    public class PropertyArrowGeometryBuilder : ArrowGeometryBuilder
    {
        public PropertyArrowGeometryBuilder(IList<IPosition> pathData, IList<string> propertyNames,
            IList<Color> arrowColors) : base(pathData, propertyNames, arrowColors)
        {
            ArrowHandler = new PropertyVectorArrowHandler();
            ArrowHandler.ArrowNames = propertyNames;
            // The filter is created after the handler because it is given that handler, and the
            // completion flag is raised before the explicit rebuild.
            PositionFilter = new ZoomPositionsFilter(ArrowHandler) { TransformationToWorld = TransformationToWorld };
            isCompleteInit = true;
            UpdateGeometry();
        }
    }
}
