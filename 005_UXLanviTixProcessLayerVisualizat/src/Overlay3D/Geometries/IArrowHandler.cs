/*
 * Supplies arrow direction vectors for a position, all together or by arrow name.
 * ZoomPositionsFilter calls CollectDirections with sign 1 and compares the returned lists index by
 * index.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries
{
    using System.Collections.Generic;
    using TelveVo.Create3D;

    public interface IArrowHandler
    {
        IList<Vector3?> CollectDirections(IPosition position, int sign);

        Vector3? GetArrowDirection(IPosition position, string arrowName);

        IList<string> ArrowNames { get; set; }
    }
}
