/*
 * Reads a position's arrow direction from the snapper property whose name equals the arrow name,
 * giving null for a null position, one without properties, a missing property or a value that is
 * not a Vector3.
 */
using System.Linq;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries
{
    public class PropertyVectorArrowHandler : ArrowHandlerBase
    {
        public override Vector3? GetArrowDirection(IPosition position, string arrowName)
        {
            if (position == null)
                return null;

            if (!(position is ISnapperPropertyContainer))
                return null;

            object val = (position is ISnapperPropertyContainer snapProperty
                    ? snapProperty.Properties.FirstOrDefault(x => x.Name == arrowName)?.Value
                    : null);

            return val is Vector3 direction ? direction : null;
        }
    }
}
