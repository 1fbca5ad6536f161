/*
 * Tests the zip support of an IKrlFileSystem over a small disk-backed implementation. SaveAsZip
 * writes the directory and file tree to a stream. LoadFromZip replaces the target's whole content
 * with the archive's, and refuses an archive with an entry that would land outside the root.
 * DiskFileSystem, DiskDirectory and DiskFile map relative, slash-separated paths onto a temp
 * folder, so the zip code sees only what the interfaces expose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using BelneVel.KrlController.Core.IO;
using Xunit;

namespace Krl.Tests
{
    public class KrlFileSystemExtensionsTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "krlfs_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        [Fact]
        public void ZipRoundTripRestoresDirectoriesAndFiles()
        {
            var source = new DiskFileSystem(Path.Combine(root, "a"));
            Directory.CreateDirectory(Path.Combine(source.Root, "R1", "Program"));
            // An empty directory, which has to survive the round trip with no file in it.
            Directory.CreateDirectory(Path.Combine(source.Root, "R1", "Empty"));
            File.WriteAllText(Path.Combine(source.Root, "R1", "Program", "main.src"), "DEF main()\r\nEND\r\n");
            File.WriteAllText(Path.Combine(source.Root, "R1", "Program", "main.dat"), "DEFDAT main\r\nENDDAT\r\n");

            var zip = new MemoryStream();
            source.SaveAsZip(zip);

            var target = new DiskFileSystem(Path.Combine(root, "b"));
            Directory.CreateDirectory(target.Root);
            // A file that exists only in the target, which loading must delete.
            File.WriteAllText(Path.Combine(target.Root, "old.src"), "stale");
            target.LoadFromZip(new MemoryStream(zip.ToArray()));

            Assert.False(File.Exists(Path.Combine(target.Root, "old.src")));
            Assert.True(Directory.Exists(Path.Combine(target.Root, "R1", "Empty")));
            // Separators are turned into '/' so the comparison is the same on Windows and Unix.
            var files = target.GetAllFiles().Select(f => f.FullPath.Replace('\\', '/')).OrderBy(x => x).ToList();
            Assert.Equal(new[] { "R1/Program/main.dat", "R1/Program/main.src" }, files);
            // Equal SHA-1 values for source and restored file show the content came back
            // unchanged.
            Assert.Equal(source.GetFile("R1/Program/main.src").GetSha1(), target.GetFile("R1/Program/main.src").GetSha1());
            // Pins the digest format for a fixed text: 40 lowercase hex characters with no
            // separators.
            Assert.Equal("40bd001563085fc35165329ea1ff5c5ecbdbbeef", new DiskFileSystem(root).GetSha1Of("123"));
        }

        [Fact]
        public void ArchiveWithEscapingEntryIsRejectedAndLeavesFilesUntouched()
        {
            var fs = new DiskFileSystem(Path.Combine(root, "c"));
            Directory.CreateDirectory(fs.Root);
            File.WriteAllText(Path.Combine(fs.Root, "keep.src"), "DEF keep()\r\nEND\r\n");
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                archive.CreateEntry("R1/ok.src");
                // "R1/../../evil.src" resolves two levels above R1, outside the root.
                archive.CreateEntry("R1/../../evil.src");
            }

            // The whole load is refused, not just the bad entry, and keep.src is still there
            // afterwards, so the old content was not cleared before the check.
            Assert.Throws<InvalidDataException>(() => fs.LoadFromZip(new MemoryStream(zip.ToArray())));
            Assert.True(File.Exists(Path.Combine(fs.Root, "keep.src")));
        }

        /// <summary>A file system over a temp folder; paths are relative to it.</summary>
        private sealed class DiskFileSystem : DiskDirectory, IKrlFileSystem
        {
            /// <summary>
            /// The file system is the directory at relative path "" below the temp folder.
            /// </summary>
            public DiskFileSystem(string root) : base(root, "") { }

            public string GetSha1Of(string text)
            {
                var path = Path.Combine(Root, "sha.txt");
                // Root is created first because this may be called before any file exists.
                Directory.CreateDirectory(Root);
                File.WriteAllText(path, text);
                return GetFile("sha.txt").GetSha1();
            }
        }

        private class DiskDirectory : IKrlDirectoryInfo
        {
            /// <summary>
            /// Every entry shares Root, and FullPath is relative to it; directories from
            /// GetDirectories end with '/', which Parent and Name trim off.
            /// </summary>
            public DiskDirectory(string root, string relative) { Root = root; FullPath = relative; }
            public string Root { get; }
            private string Abs => Path.Combine(Root, FullPath);
            public string Parent => Path.GetDirectoryName(FullPath.TrimEnd('/'));
            public bool Exists => Directory.Exists(Abs);
            public string FullPath { get; }
            public string Name => Path.GetFileName(FullPath.TrimEnd('/'));
            public IEnumerable<IKrlDirectoryInfo> GetDirectories() =>
                Directory.GetDirectories(Abs).Select(d => new DiskDirectory(Root, Rel(d) + "/"));
            public IEnumerable<IKrlFileInfo> GetFiles() => Directory.GetFiles(Abs).Select(f => new DiskFile(Root, Rel(f)));
            public IKrlFileInfo GetFile(string path) => new DiskFile(Root, path);
            public IKrlDirectoryInfo GetDirectory(string path) => new DiskDirectory(Root, path ?? "");
            /// <summary>
            /// Empties the directory but keeps the directory itself.
            /// </summary>
            public void Delete()
            {
                foreach (var d in Directory.GetDirectories(Abs)) Directory.Delete(d, true);
                foreach (var f in Directory.GetFiles(Abs)) File.Delete(f);
            }
            public void Create() => Directory.CreateDirectory(Abs);
            /// <summary>
            /// Makes an absolute path below Root relative with '/' separators: with Root "/tmp/x",
            /// "/tmp/x/R1/Program" becomes "R1/Program".
            /// </summary>
            private string Rel(string abs) => abs.Substring(Root.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/');
        }

        private sealed class DiskFile : IKrlFileInfo
        {
            private readonly string root;
            public DiskFile(string root, string relative) { this.root = root; FullPath = relative; }
            private string Abs => Path.Combine(root, FullPath);
            public string Parent => Path.GetDirectoryName(FullPath);
            public bool Exists => File.Exists(Abs);
            public string FullPath { get; }
            public string Name => Path.GetFileName(FullPath);
            public long Length => new FileInfo(Abs).Length;
            public Stream OpenRead() => File.OpenRead(Abs);
            /// <summary>
            /// OpenWrite, like Create, uses File.Create, so it truncates an existing file.
            /// </summary>
            public Stream OpenWrite() => File.Create(Abs);
            public void Delete() => File.Delete(Abs);
            public Stream Create() => File.Create(Abs);
        }
    }
}
