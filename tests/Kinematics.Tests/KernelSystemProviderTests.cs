using System;
using System.Reflection;
using BelneVel.KernelSystemProvider;
using BelneVel.KernelSystemWrapper.Math;
using Xunit;

namespace Kinematics.Tests
{
    public class KernelSystemProviderTests
    {
        /// <summary>
        /// The provider takes the wrapper of the controller's firmware version by the
        /// name its template builds and creates its robot, which is made in the native kernel of
        /// that version; the kernel library is the controller's software and is not here, so the
        /// robot's creation ends at that library.
        /// </summary>
        [Theory]
        [InlineData("V8.2.24", "8.2")]
        [InlineData("V8.3.12", "8.3")]
        [InlineData("V8.4.10", "8.4")]
        [InlineData("V8.6.3", "8.6")]
        public void GetRobotLoadsTheWrapperOfTheFirmwareVersion(string firmwareVersion, string version)
        {
            var provider = new KernelSystemProvider(firmwareVersion);

            var error = Assert.Throws<TargetInvocationException>(() => provider.GetRobot("mada", "config", "motor"));

            Assert.IsType<DllNotFoundException>(error.InnerException);
            Assert.Contains("BelneVel.KernelSystem" + version, error.InnerException.Message);
            Assert.Equal("BelneVel.KernelSystemWrapper" + version, provider.GetFrame().GetType().Assembly.GetName().Name);
        }

        /// <summary>
        /// The wrapper's frame math: the frame of a pose gives its position and angles back, and
        /// the frame times its inverse is the identity.
        /// </summary>
        [Theory]
        [InlineData("8.2")]
        [InlineData("8.3")]
        [InlineData("8.4")]
        [InlineData("8.6")]
        public void FrameOfAPoseConvertsBackAndForth(string version)
        {
            var provider = new KernelSystemProvider(version);
            IFrame frame = provider.GetFrame(100, -200, 300, 30, -45, 60);

            IEulerZYX angles = provider.GetEuler(frame.Ori);
            Assert.Equal(new[] { 100.0, -200.0, 300.0 }, new[] { frame.Pos.X, frame.Pos.Y, frame.Pos.Z });
            Assert.Equal(30, angles.A, 9);
            Assert.Equal(-45, angles.B, 9);
            Assert.Equal(60, angles.C, 9);

            IFrame inverse = provider.GetFrame(frame.Ori, frame.Pos);
            inverse.Invert();
            IFrame identity = frame.Multiply(inverse);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(0, identity.Pos[i], 9);
                for (int j = 0; j < 3; j++)
                {
                    Assert.Equal(i == j ? 1 : 0, identity.Ori[i, j], 9);
                }
            }
        }

        /// <summary>
        /// Disposing the wrapper's Euler angles a second time, as IDisposable allows, frees their
        /// native block only once (the native heap ends the process on a second free).
        /// </summary>
        [Theory]
        [InlineData("8.2")]
        [InlineData("8.3")]
        [InlineData("8.4")]
        [InlineData("8.6")]
        public void EulerAnglesDisposedTwiceFreeTheirBlockOnce(string version)
        {
            var angles = (IDisposable)new KernelSystemProvider(version).GetEuler();

            angles.Dispose();
            angles.Dispose();
        }
    }
}
