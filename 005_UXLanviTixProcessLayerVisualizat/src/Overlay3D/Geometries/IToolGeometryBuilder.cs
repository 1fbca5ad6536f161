/*
 * Declares a builder that is updated with a list of positions and exposes a list of WPF
 * GeometryModel3D objects.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries
{
    using System.Collections.Generic;
    using System.Windows.Media.Media3D;
    using TelveVo.Create3D;

    public interface IToolGeometryBuilder
    {
        void Update(IList<IPosition> positions);

        IList<GeometryModel3D> Geometries { get; }
    }
}
