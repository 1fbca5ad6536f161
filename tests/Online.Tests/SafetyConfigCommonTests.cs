/*
 * Checks two things: that a safety configuration state compares correctly with null, and that the
 * CRC container manager records checksums of the safety files in a folder. Each test instance gets
 * its own temporary folder, which the constructor creates and Dispose deletes; xUnit calls Dispose
 * after each test. The container test generates a container from three files and then changes the
 * versioned parameter file. It updates only that file's record and requires the result to match,
 * byte for byte, a fresh generation over the changed folder.
 */
using System;
using System.IO;
using BelneVel.SafetyConfig.Common.SctlCrcImg;
using BelneVel.SafetyConfig.ViewModel;
using Xunit;

namespace Online.Tests
{
    /// <summary>
    /// Safety configuration (142): the state of a safety configuration and the CRC
    /// container of the safety files sent to a controller.
    /// </summary>
    public class SafetyConfigCommonTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, so every instance gets its own folder
        /// and tests running in parallel never share files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "sctl-" + Guid.NewGuid().ToString("N"));

        public SafetyConfigCommonTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            // Only IOException is swallowed, so a file still held open does not fail the run; any
            // other exception still propagates.
            try { Directory.Delete(this.folder, true); } catch (IOException) { }
        }

        [Fact]
        public void NoStateEqualsNull()
        {
            SafetyConfigState state = null;

            // The null reference is typed as SafetyConfigState, so == and != here are that type's
            // comparisons: null against null must be equal, and a real value must differ from
            // null.
            Assert.True(state == null);
            Assert.False(state != null);
            SafetyConfigState ok = SafetyConfigState.Values.Ok;
            Assert.True(ok != null);
        }

        [Fact]
        public void CrcContainerIsUpdatedFromAVersionedFile()
        {
            // Generation takes the versioned parameter file for the record SCTLPARA.SAF.
            File.WriteAllBytes(Path.Combine(this.folder, "SCTLINFO.SAF"), new byte[] { 1, 2, 3, 4 });
            File.WriteAllBytes(Path.Combine(this.folder, "SAFEDEV.SAF"), new byte[] { 5, 6, 7, 8 });
            var parameterFile = Path.Combine(this.folder, "V2_SCTLPARA.SAF");
            File.WriteAllBytes(parameterFile, new byte[] { 9, 10, 11, 12 });
            var container = Path.Combine(this.folder, SctlCrcFileManager.CrcFileName);
            SctlCrcFileManager.GenerateCrcFile(container, this.folder);
            var generated = File.ReadAllBytes(container);

            // Changing only the last byte, 12 to 13, is enough to make the container differ from
            // the generated one.
            File.WriteAllBytes(parameterFile, new byte[] { 9, 10, 11, 13 });
            SctlCrcFileManager.UpdateCrcFile(container, parameterFile);

            var updated = File.ReadAllBytes(container);
            Assert.NotEqual(generated, updated);
            // The fresh container goes into a subfolder so it does not overwrite the updated
            // container it is compared with.
            var fresh = Path.Combine(this.folder, "fresh", SctlCrcFileManager.CrcFileName);
            Directory.CreateDirectory(Path.GetDirectoryName(fresh));
            SctlCrcFileManager.GenerateCrcFile(fresh, this.folder);
            // An update of one record and a full generation over the same files must give
            // identical containers.
            Assert.Equal(File.ReadAllBytes(fresh), updated);
        }
    }
}
