using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Moq;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 005's path visualisation thins the frames it draws along a path to the zoom: a frame close to the
    /// last one drawn and turned less than the arrow angle is left out; the ends and turns stay.
    /// The drawing itself (WPF 3D meshes) does not run under Mono.
    /// </summary>
    public class PathVisualizationTests
    {
        /// <summary>
        /// The frame's X and Y axes as arrows (005's FrameArrowHandler takes its axis names from the
        /// frame arrow geometry builder, a WPF type Mono cannot load).
        /// </summary>
        private sealed class FrameAxes : ArrowHandlerBase
        {
            public FrameAxes()
            {
                ArrowNames = new List<string> { "X", "Y" };
            }

            public override Vector3? GetArrowDirection(IPosition position, string arrowName)
            {
                return arrowName == "X" ? position.Position.GetN() : position.Position.GetO();
            }
        }

        private static IPosition Frame(double x, bool turned)
        {
            // Turned: the frame rotated by 90 degrees about Z (N along Y, O along -X).
            double[] values = turned
                ? new double[] { 0, -1, 0, x, 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }
                : new double[] { 1, 0, 0, x, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
            return new PathViewPosition { Position = new Matrix(values) };
        }

        [Fact]
        public void CloseFramesOfOneOrientationAreLeftOutAndATurnIsKept()
        {
            // One pixel is one millimetre: frames closer than 70 mm (2 x 35 pixels) count as close.
            var window = new Mock<IWindow3D>();
            window.Setup(w => w.GetProjectedPointPixelSize(It.IsAny<Vector3>())).Returns(1.0);
            var application = new Mock<IApplication>();
            application.Setup(a => a.ActiveWindow).Returns(window.Object);
            IoC.GetInstance = (type, key) => type == typeof(IApplication) ? application.Object : null;

            // Six frames 10 mm apart; the fourth is turned.
            List<IPosition> path = Enumerable.Range(0, 6).Select(i => Frame(10.0 * i, i == 3)).ToList();

            IList<IPosition> drawn = new ZoomPositionsFilter(new FrameAxes()).Filter(path);

            Assert.Equal(new[] { 0, 3, 4, 5 }, drawn.Select(p => path.IndexOf(p)).ToArray());
        }
    }
}
