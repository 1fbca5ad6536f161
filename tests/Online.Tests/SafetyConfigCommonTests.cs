using System;
using System.IO;
using BelneVel.SafetyConfig.Common.SctlCrcImg;
using BelneVel.SafetyConfig.ViewModel;
using Xunit;

namespace Online.Tests
{
    /// <summary>
    /// Safety configuration (142, issue 64): the state of a safety configuration and the CRC
    /// container of the safety files sent to a controller.
    /// </summary>
    public class SafetyConfigCommonTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "sctl-" + Guid.NewGuid().ToString("N"));

        public SafetyConfigCommonTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            try { Directory.Delete(this.folder, true); } catch (IOException) { }
        }

        [Fact]
        public void NoStateEqualsNull()
        {
            SafetyConfigState state = null;

            Assert.True(state == null);
            Assert.False(state != null);
            SafetyConfigState ok = SafetyConfigState.Values.Ok;
            Assert.True(ok != null);
        }
    }
}
