/*
 * Each test works in a fresh temporary directory, which Dispose removes with the fail-safe delete.
 * The facts cover writing and reading zip archives, extracting over an existing file, copying a
 * directory tree that holds a read-only file through IFileSystemAccess, and the FileExtended
 * helpers.
 */
namespace CoreUtil.Tests
{
    using System;
    using System.IO;
    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.IO.Compression.Zip;
    using Xunit;

    public sealed class ZipAndFileSystemTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "coreutil-" + Guid.NewGuid().ToString("N"));

        public ZipAndFileSystemTests() => Directory.CreateDirectory(this.root);

        public void Dispose() => DirectoryExtended.DeleteFailSafe(this.root, true);

        [Fact]
        public void ZipWithTwoEntriesIsReadBack()
        {
            var zipPath = Path.Combine(this.root, "a.zip");
            // Entries are written to disk only by Save, and the using block then disposes the
            // archive.
            using (var zip = new ZipFile(zipPath))
            {
                zip.AddEntry("readme.txt", "hello");
                zip.AddEntry("sub\\data.bin", new byte[] { 1, 2, 3 });
                zip.Save();
            }

            Assert.True(ZipFile.IsZipFile(zipPath));
            using (var zip = ZipFile.Read(zipPath))
            {
                // The backslash in "sub\data.bin" is stored as a forward slash, as the names read
                // back show.
                Assert.Equal(new[] { "readme.txt", "sub/data.bin" }, zip.EntryFileNames);
                // OpenReader reads an entry's contents without extracting it to disk.
                using (var reader = new StreamReader(zip["readme.txt"].OpenReader()))
                {
                    Assert.Equal("hello", reader.ReadToEnd());
                }

                // ExtractAll recreates the entry's subfolder under the target folder.
                zip.ExtractAll(Path.Combine(this.root, "out"));
            }

            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(this.root, "out", "sub", "data.bin")));
            // A plain text file is not taken for a zip.
            Assert.False(ZipFile.IsZipFile(Path.Combine(this.root, "out", "readme.txt")));
        }

        [Fact]
        public void ExtractingOverAnExistingFileFollowsTheAction()
        {
            // An archive created without a path can be filled and extracted without ever being
            // saved.
            var zip = new ZipFile();
            zip.AddEntry("f.txt", "new");
            var target = Path.Combine(this.root, "f.txt");
            File.WriteAllText(target, "old");

            // By default an existing target file raises IOException. DoNotOverwrite keeps the old
            // contents, and OverwriteSilently replaces them.
            Assert.Throws<IOException>(() => zip.ExtractAll(this.root));
            zip.ExtractAll(this.root, ExtractExistingFileAction.DoNotOverwrite);
            Assert.Equal("old", File.ReadAllText(target));
            zip.ExtractAll(this.root, ExtractExistingFileAction.OverwriteSilently);
            Assert.Equal("new", File.ReadAllText(target));
        }

        [Fact]
        public void FileSystemAccessCopiesTreeAndDeletesFailSafe()
        {
            IFileSystemAccess fileSystem = new FileSystemAccess();
            var source = Path.Combine(this.root, "src");
            fileSystem.CreateDirectory(Path.Combine(source, "inner"));
            fileSystem.WriteAllText(Path.Combine(source, "inner", "a.txt"), "A");
            var readOnly = Path.Combine(source, "ro.txt");
            File.WriteAllText(readOnly, "R");
            // The read-only attribute makes the copy and the later fail-safe delete deal with a
            // file that cannot simply be overwritten.
            File.SetAttributes(readOnly, FileAttributes.ReadOnly);

            var target = Path.Combine(this.root, "dst");
            Assert.True(fileSystem.TryCopyDirectory(source, target));
            Assert.Equal("A", fileSystem.ReadAllText(Path.Combine(target, "inner", "a.txt")));
            // Equal MD5 hashes of the source and the copy show the bytes were copied unchanged.
            Assert.Equal(FileExtended.GetMd5Hash(readOnly), fileSystem.GetMd5Hash(Path.Combine(target, "ro.txt")));
            // A missing source directory gives false instead of an exception.
            Assert.False(fileSystem.TryCopyDirectory(Path.Combine(this.root, "missing"), target + "2"));

            Assert.True(DirectoryExtended.DeleteFailSafe(source, true));
            Assert.False(fileSystem.DirectoryExists(source));
            // Deleting a directory that is already gone still returns true.
            Assert.True(DirectoryExtended.DeleteFailSafe(source, true));
        }

        [Fact]
        public void FileExtendedHelpers()
        {
            var file = Path.Combine(this.root, "x.txt");
            // DeleteIfExisting returns false when there is no file to delete.
            Assert.False(FileExtended.DeleteIfExisting(file));
            File.WriteAllText(file, "abc");
            // The hash is returned as lowercase hex of the MD5 of the three bytes written just
            // above.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", FileExtended.GetMd5Hash(file));
            // With a file path as the target, the missing "deep" folder is created and the target
            // path is returned.
            Assert.Equal(Path.Combine(this.root, "deep", "y.txt"), FileExtended.CopyIfExisting(file, Path.Combine(this.root, "deep", "y.txt")));
            // With a folder as the target, the source file name is kept.
            Assert.Equal(Path.Combine(this.root, "deep", "x.txt"), file.CopyIfExisting(Path.Combine(this.root, "deep")));
            // A missing source file gives null.
            Assert.Null(FileExtended.CopyIfExisting(file + ".missing", this.root));
            // The trailing separator is ignored, so the last folder name is returned.
            Assert.Equal("deep", FileExtended.GetName(Path.Combine(this.root, "deep") + Path.DirectorySeparatorChar));
            File.SetAttributes(file, FileAttributes.ReadOnly);
            // The true argument allows the read-only file to be deleted.
            Assert.True(FileExtended.DeleteIfExisting(file, true));
        }
    }
}
