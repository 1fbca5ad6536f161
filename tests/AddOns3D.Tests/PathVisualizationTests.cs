using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Moq;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 005's path visualisation thins the arrows it draws along a path to the zoom: a position close to the
    /// last one drawn whose arrows turned less than the arrow angle is left out; the ends and turns stay.
    /// The snapper pipeline's visualizer draws the surface normals of its positions so (its property arrows:
    /// 005's PropertyVectorArrowHandler named by the normals' properties, then 005's ZoomPositionsFilter).
    /// The drawing itself (WPF 3D meshes) does not run under Mono, nor do the frame arrows (005's FrameArrowHandler
    /// takes its axis names from the frame arrow geometry builder, a WPF type Mono cannot load).
    /// </summary>
    public class PathVisualizationTests
    {
        private static IPosition Position(double x, bool turned)
        {
            var position = new SnapperPosition { Position = new Matrix(new double[] { 1, 0, 0, x, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }) };

            // Turned: both normals point along Y instead of Z.
            position.CreateProperty(SnapperPropertyNames.SurfaceNormalRPropertyName, turned ? new Vector3(0, 1, 0) : new Vector3(0, 0, 1));
            position.CreateProperty(SnapperPropertyNames.SurfaceNormalLPropertyName, turned ? new Vector3(0, 1, 0) : new Vector3(0, 0, 1));
            return position;
        }

        [Fact]
        public void ClosePositionsOfOneNormalAreLeftOutAndATurnIsKept()
        {
            // One pixel is one millimetre: positions closer than 70 mm (2 x 35 pixels) count as close.
            var window = new Mock<IWindow3D>();
            window.Setup(w => w.GetProjectedPointPixelSize(It.IsAny<Vector3>())).Returns(1.0);
            var application = new Mock<IApplication>();
            application.Setup(a => a.ActiveWindow).Returns(window.Object);
            IoC.GetInstance = (type, key) => type == typeof(IApplication) ? application.Object : null;

            // Six positions 10 mm apart; the fourth has its normals turned.
            List<IPosition> path = Enumerable.Range(0, 6).Select(i => Position(10.0 * i, i == 3)).ToList();
            var normals = new PropertyVectorArrowHandler
            {
                ArrowNames = new List<string> { SnapperPropertyNames.SurfaceNormalRPropertyName, SnapperPropertyNames.SurfaceNormalLPropertyName },
            };

            IList<IPosition> drawn = new ZoomPositionsFilter(normals).Filter(path);

            Assert.Equal(new[] { 0, 3, 4, 5 }, drawn.Select(p => path.IndexOf(p)).ToArray());
        }

        [Fact]
        public void AFirstPositionWithoutNormalsIsKeptAndTheNextOneToo()
        {
            var window = new Mock<IWindow3D>();
            window.Setup(w => w.GetProjectedPointPixelSize(It.IsAny<Vector3>())).Returns(1.0);
            var application = new Mock<IApplication>();
            application.Setup(a => a.ActiveWindow).Returns(window.Object);
            IoC.GetInstance = (type, key) => type == typeof(IApplication) ? application.Object : null;

            // Six positions 10 mm apart; the first has no normals at all.
            List<IPosition> path = Enumerable.Range(0, 6).Select(i => Position(10.0 * i, false)).ToList();
            path[0] = new SnapperPosition { Position = path[0].Position };
            var normals = new PropertyVectorArrowHandler
            {
                ArrowNames = new List<string> { SnapperPropertyNames.SurfaceNormalRPropertyName, SnapperPropertyNames.SurfaceNormalLPropertyName },
            };

            IList<IPosition> drawn = new ZoomPositionsFilter(normals).Filter(path);

            Assert.Equal(new[] { 0, 1, 5 }, drawn.Select(p => path.IndexOf(p)).ToArray());
        }

        [Fact]
        public void APositionStatementWithoutRoutineGivesNoPartialSegments()
        {
            var statement = new Mock<IPositionStatement>();

            Assert.Empty(new PathSegmentsExtractor().CreatePartialSegments(statement.Object));
        }
    }
}
