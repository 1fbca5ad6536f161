using System;
using TelveVo.Rrs2;
using Xunit;

namespace Kinematics.Tests
{
    public class VrcInstanceWrapperTests
    {
        /// <summary>
        /// 198 opens the VRC manager of a host through a new Rrs2Wrapper; the VRC is the
        /// controller's native software and is not here, so opening ends with its load error.
        /// </summary>
        [Fact]
        public void OpeningTheVrcReportsTheMissingNativeLibrary()
        {
            var error = Assert.Throws<DllNotFoundException>(() =>
            {
                using (var rrs2 = new Rrs2Wrapper())
                {
                    rrs2.CreateManager(Environment.MachineName, "localhost", ProgramID.LanviTix, 2, "localhost");
                }
            });

            Assert.Contains("TelveVo.Rrs2.Vrc", error.Message);
        }
    }
}
