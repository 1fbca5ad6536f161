/*
 * Builds a temporary tree holding a library folder, its .mwt file, a log to be ignored and an
 * unrelated file. It then checks that a snapshot of the library survives a save and load through a
 * stream and detects a changed file. The constructor creates the tree before each test and Dispose
 * deletes it recursively.
 */
using System;
using System.IO;
using BelneVel.CoreUtil.IO.Comparison;
using Xunit;

namespace CoreUtil.Tests
{
    public class DirectoryComparerTests : IDisposable
    {
        /// <summary>
        /// The GUID in the folder name keeps test runs from sharing files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "Compare" + Guid.NewGuid().ToString("N"));

        public DirectoryComparerTests()
        {
            Directory.CreateDirectory(Path.Combine(this.folder, "Lib", "Sub"));
            File.WriteAllText(Path.Combine(this.folder, "Lib", "Sub", "a.txt"), "a");
            File.WriteAllText(Path.Combine(this.folder, "Lib", "_LIB.LOG"), "log");
            File.WriteAllText(Path.Combine(this.folder, "Lib.mwt"), "mwt");
            File.WriteAllText(Path.Combine(this.folder, "Other.txt"), "other");
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// A library snapshot (its folder and .mwt file, without the ignored log) survives a save and load, stays
        /// equal while the files are unchanged, and differs once a file's contents change.
        /// </summary>
        [Fact]
        public void SnapshotSavedAndLoadedEqualsUntilAFileChanges()
        {
            var entries = new[] { "Lib", "Lib.mwt" };
            var ignore = new[] { "_LIB.LOG" };
            var snapshot = DirectoryComparer.GetComparableDirectory(this.folder, "Lib", entries, ignore);
            // Only the listed entries are taken, so Other.txt is left out and _LIB.LOG is skipped.
            // Keys are paths relative to the folder with a backslash separator, in the order
            // shown.
            Assert.Equal(new[] { "Lib.mwt", "Lib\\Sub\\a.txt" }, snapshot.Files.Keys);

            var stream = new MemoryStream();
            DirectoryComparer.SaveData(snapshot, stream, false);
            // The stream is rewound so that LoadData reads from the start of the saved data.
            stream.Position = 0;
            var stored = DirectoryComparer.LoadData(stream);
            Assert.Equal("Lib", stored.Name);
            Assert.True(DirectoryComparer.AreEqual(stored, DirectoryComparer.GetComparableDirectory(this.folder, "Lib", entries, ignore), false));

            File.WriteAllText(Path.Combine(this.folder, "Lib", "Sub", "a.txt"), "b");
            var changed = DirectoryComparer.GetComparableDirectory(this.folder, "Lib", entries, ignore);
            Assert.False(DirectoryComparer.AreEqual(stored, changed, false));
            // Passing true as the last argument makes the changed contents of a.txt no longer
            // count as a difference.
            Assert.True(DirectoryComparer.AreEqual(stored, changed, true));
        }
    }
}
