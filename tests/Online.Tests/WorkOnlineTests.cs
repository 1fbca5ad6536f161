/*
 * Tests parts of online work against a temporary root folder. Rewriting a file with shorter
 * content, through a folder connection target or through the repository's file system wrapper,
 * must truncate the old content. Adding a connection must make its target the active one. A
 * modification hash must find a child added to its root after the hash was built. A path list must
 * accept additions while it is being enumerated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BelneVel.WorkOnline.Connections;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Repository;
using BelneVel.WorkOnline.Synchronization;
using Moq;
using Xunit;

namespace Online.Tests
{
    /// <summary>
    /// Work online (182): writing a controller folder's files, switching the active connection and
    /// the modification hash of a tree.
    /// </summary>
    public class WorkOnlineTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "wo-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Several tests never create the root; DirectoryNotFoundException derives from
            // IOException, so their Dispose passes too.
            try { Directory.Delete(this.root, true); } catch (IOException) { }
        }

        [Fact]
        public void WritingShorterContentOverAFolderTargetFileLeavesNoOldTail()
        {
            Directory.CreateDirectory(this.root);
            var path = Path.Combine(this.root, "a.src");
            // The target is disposed before the file is read back.
            using (var target = new FolderConnectionTarget())
            {
                target.Initialize(this.root);
                // The first write is 17 bytes and the second is 7; without truncation the file
                // would read "DEF A()GER_NAME()".
                target.Write(path, new MemoryStream(Encoding.ASCII.GetBytes("DEF LONGER_NAME()")));
                target.Write(path, new MemoryStream(Encoding.ASCII.GetBytes("DEF A()")));
            }

            Assert.Equal("DEF A()", File.ReadAllText(path));
        }

        [Fact]
        public void AddingASecondConnectionMakesItsTargetTheActiveOne()
        {
            var first = Mock.Of<IConnectionTarget>();
            var second = Mock.Of<IConnectionTarget>();
            var factory = new Mock<IConnetionTargetFactory>();
            // It.Is matches on the connection string, so each description yields its own mock.
            // Mock.Of gives distinct instances, which Assert.Same can tell apart.
            factory.Setup(f => f.CreateTarget(It.Is<ConnectionDescription>(d => d.ConnectionString == "first"))).Returns(first);
            factory.Setup(f => f.CreateTarget(It.Is<ConnectionDescription>(d => d.ConnectionString == "second"))).Returns(second);
            var persistence = new Mock<IConnectionPersistence>();
            // An empty saved list, so the manager starts with no connections of its own.
            persistence.Setup(p => p.Load()).Returns(new List<ConnectionDescription>());
            var manager = new ConnectionManager(factory.Object, persistence.Object);

            manager.AddConnectionTarget(new ConnectionDescription("Folder", "first"));
            var added = manager.AddConnectionTarget(new ConnectionDescription("Folder", "second"));

            Assert.Same(second, added);
            Assert.Same(second, manager.GetActiveConnectionTarget());
        }

        [Fact]
        public void AModificationAddedToTheRootLaterIsFoundInTheHash()
        {
            var rootModification = new DirectoryModification("KRC", @"KRC:\");
            // The hash is built before the child exists, so the test passes only if the hash sees
            // later changes to the tree; the using block disposes it.
            using (var hash = new ModificationHash(rootModification))
            {
                rootModification.AddChild(new FileModification("a.src", "1", @"KRC:\a.src"));

                Assert.True(hash.Contains(@"KRC:\a.src"));
            }
        }

        [Fact]
        public void OpeningARepositoryFileForWritingDropsItsOldContent()
        {
            Directory.CreateDirectory(this.root);
            var path = Path.Combine(this.root, "a.src");
            File.WriteAllText(path, "DEF LONGER_NAME()");

            // Opens the existing 17-byte file and writes 7 bytes; the old 10-byte tail must be
            // gone, as in the folder target test.
            using (var stream = new FileSystemWrapper().FileOpenWrite(path))
            {
                var bytes = Encoding.ASCII.GetBytes("DEF A()");
                stream.Write(bytes, 0, bytes.Length);
            }

            Assert.Equal("DEF A()", File.ReadAllText(path));
        }

        [Fact]
        public void APathCanBeAddedWhileThePathListIsEnumerated()
        {
            var paths = new PathList(new[] { @"KRC:\R1\a.src", @"KRC:\R1\b.src" });

            foreach (var path in paths)
            {
                // A count of 4 shows that only the two original paths were visited; had the added
                // ".bak" paths been enumerated too, each would have added another and the loop
                // would not end.
                paths.Add(path + ".bak");
            }

            Assert.Equal(4, paths.Count);
        }
    }
}
