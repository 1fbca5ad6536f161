/*
 * Runs an external merge tool through MergeExecutor and waits for its FileMergeFinished event,
 * then checks that the tool's output was taken over into the reference file. A target file that
 * does not exist must make StartToolProcess refuse to start. Using /bin/cp needs a Unix-like host.
 */
using System.IO;
using System.Threading;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.MergeTools.Execution;
using Xunit;

namespace Diff.Tests
{
    public class MergeExecutorTests
    {
        [Fact]
        public void ExternalMergeToolOutputIsTakenOverIntoTheReferenceFile()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var reference = Path.Combine(dir, "a.src");
            var target = Path.Combine(dir, "b.src");
            File.WriteAllText(reference, "old");
            File.WriteAllText(target, "new");
            // The tool is plain cp with placeholder arguments, and the assertions expect the
            // reference to end up with the target's text.
            var tool = new ExternalTool { DisplayName = "cp", Command = "/bin/cp", Arguments = "%2 %3" };
            var executor = new MergeExecutor();
            var finished = new ManualResetEventSlim();
            // Nullable, so an event that never fires stays distinguishable from one that reports
            // false.
            bool? hasChanges = null;
            executor.FileMergeFinished += (s, e) => { hasChanges = e.HasChanges; finished.Set(); };

            Assert.True(executor.StartToolProcess(tool, new FileInfo(reference), target, new WorkingFileInfo()));

            // The tool finishes apart from the start call, so the event is awaited for up to ten
            // seconds.
            Assert.True(finished.Wait(10000));
            Assert.True(hasChanges);
            Assert.Equal("new", File.ReadAllText(reference));
        }

        [Fact]
        public void MissingTargetFileStartsNoTool()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var reference = Path.Combine(dir, "a.src");
            File.WriteAllText(reference, "old");
            var tool = new ExternalTool { DisplayName = "cp", Command = "/bin/cp", Arguments = "%2 %3" };

            // The target path was never written, so the call returns false.
            Assert.False(new MergeExecutor().StartToolProcess(tool, new FileInfo(reference), Path.Combine(dir, "missing.src"), new WorkingFileInfo()));
        }
    }
}
