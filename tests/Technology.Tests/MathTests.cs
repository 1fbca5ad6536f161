using System;
using System.IO;
using System.Runtime.Serialization;
using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.Common.Technology.TechHandler2;
using Xunit;

namespace Technology.Tests
{
    public class MathTests
    {
        private static T Position<T>() => (T)FormatterServices.GetUninitializedObject(typeof(T));

        /// <summary>
        /// TechnologyHandler.CreateMath gives a new MathImpl (the handler and the positions'
        /// movement provider cannot be loaded under Mono: they use WPF types, so the positions are
        /// made without their provider). The math hands the transformation to the kernel system,
        /// whose managed kernel library is loaded from the working directory (the program folder
        /// bin/); its robot is created in the native kinematics kernel, the controller's software,
        /// which is not here, so the call ends at that native library.
        /// </summary>
        [Fact]
        public void ForwardTransformationGoesToTheKernelSystemLibrary()
        {
            var math = new MathImpl();
            var axes = Position<PositionJointStructure>();
            axes.A2 = -90;
            axes.A3 = 90;
            var frame = Position<PositionCartesianStructure>();

            // The factory lower-cases the working directory's path, as on Windows: the library is put into a
            // folder whose path is lower-case already.
            string programFolder = Path.Combine(Path.GetTempPath().ToLowerInvariant(), "kernel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(programFolder);
            File.Copy(
                Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../bin/BelneVel.ManagedKernelSystem.dll")),
                Path.Combine(programFolder, "BelneVel.ManagedKernelSystem.dll"));
            string workingDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = programFolder;
            try
            {
                var error = Assert.Throws<DllNotFoundException>(() => math.TransformForward(axes, frame, frame));

                Assert.Contains("BelneVel.ManagedKernelSystem.Native", error.Message);
            }
            finally
            {
                Environment.CurrentDirectory = workingDirectory;
            }
        }
    }
}
