/*
 * Checks that a frame whose position was read once still reports the negated position after
 * Invert.
 */
using BelneVel.ManagedKernelSystem.Math;
using Xunit;

namespace Technology.Tests
{
    public class FrameTests
    {
        [Fact]
        public void InvertedFrameReportsTheInvertedPositionAfterPositionWasRead()
        {
            var frame = new Frame(new Orientation(0, 0, 0), new Vector3(100, 200, 300));
            Assert.Equal(100, frame.X, 6);

            frame.Invert();

            // With zero rotation, the inverse only negates the translation.
            Assert.Equal(-100, frame.X, 6);
            Assert.Equal(-200, frame.Y, 6);
            Assert.Equal(-300, frame.Z, 6);
        }
    }
}
