using System.Collections.Generic;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 192's MathUtils.GenerateArcSegment splits a circular motion into positions along its arc, starting
    /// with the start position and ending on the end position.
    /// </summary>
    public class ArcSegmentTests
    {
        private static Matrix At(double x, double y)
        {
            var matrix = Matrix.Identity;
            matrix.SetP(new Vector3(x, y, 0));
            return matrix;
        }

        [Fact]
        public void ArcShorterThanOneStepGivesStartMiddleAndEndOnce()
        {
            // A quarter circle of radius 10; a step of 180 degrees halves it.
            var positions = new List<IPosition>();

            bool generated = MathUtils.GenerateArcSegment(m => new SnapperPosition { Position = m }, positions,
                At(10, 0), At(7.0710678118654755, 7.0710678118654755), At(0, 10), 180);

            Assert.True(generated);
            Assert.Equal(3, positions.Count);
        }
    }
}
