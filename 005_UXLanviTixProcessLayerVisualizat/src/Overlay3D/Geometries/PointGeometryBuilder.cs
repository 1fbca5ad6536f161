/*
 * Draws every path position as a sphere in one shared mesh and color, and returns that mesh as a
 * single geometry model; a null or empty list yields an empty list.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries
{
    public class PointGeometryBuilder : PathDataGeometryBuilderBase
    {
        public int PhiDiv { get; set; } = 10;

        public int ThetaDiv { get; set; } = 20;

        public PointGeometryBuilder(IList<IPosition> pathData, Color color) : base(pathData, new List<Color> {color})
        {
        }

        protected override IList<GeometryModel3D> BuildGeometry(IList<IPosition> positions)
        {
            var geometries = new List<GeometryModel3D>();
            if (positions == null || positions.Count == 0)
                return geometries;

            var mb = new MeshBuilder();

            Extensions.GetPixelScale(Application, positions, TransformationToWorld, out var sum, out var additional, false);
            for (var i = 0; i < positions.Count; i++)
            {
                // The radius grows by a fixed step per index: with sum 1 and additional 0.5,
                // position 0 gets (1 + 0) * 2 = 2 and position 2 gets (1 + 1) * 2 = 4.
                var radius = (sum + additional * i) * 2;
                mb.AddSphere((Point3D)positions[i].Position.GetP(), radius, ThetaDiv, PhiDiv);
            }

            geometries.Add(CreateGeometry(mb, colors[0]));

            return geometries;
        }
    }
}
