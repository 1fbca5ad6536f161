using System;
using System.IO;
using System.Linq;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.WorkOnline;
using BelneVel.WorkOnline.Connections;
using BelneVel.WorkOnline.Modifications;
using BelneVel.WorkOnline.OnlineServices;
using BelneVel.WorkOnline.Repository;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Synchronization;
using BelneVel.WorkOnline.ViewModel;
using Moq;
using Xunit;

namespace Online.Tests
{
    /// <summary>
    /// Controller files (182): attaching a controller's files (a folder connection, as the
    /// explorer's folder dialog makes one) and how far it runs here. The synchronisation refuses an
    /// unavailable controller with the code's message; a project repository stops at its creation
    /// under Mono (kernel32's directory listing, README). The folder connection and the mirror paths
    /// (KRC:\...) are written with Windows separators, so files are not copied here either.
    /// </summary>
    public class ControllerFilesJobTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "wo-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            try { Directory.Delete(this.root, true); } catch (IOException) { }
        }

        /// <summary>
        /// Watching a controller's files (182's out-of-sync logic over its target watcher): when watching starts, a
        /// project file whose copy on the controller no longer has the checksum it had at the last synchronisation is
        /// marked out of sync, the one whose copy is unchanged is not. The controller (its file listing with checksums)
        /// and the project repository are the test's: a folder target and a project repository do not run here (see above).
        /// </summary>
        [Fact]
        public void AProjectFileWhoseControllerCopyChangedIsMarkedOutOfSync()
        {
            var changed = new FileModification("a.src", "1", @"KRC:\R1\a.src");
            var unchanged = new FileModification("b.src", "2", @"KRC:\R1\b.src");
            var fileA = Mock.Of<IFile>();
            var fileB = Mock.Of<IFile>();
            var tree = new Mock<IModificationTree>();
            tree.Setup(t => t.HasModification(It.IsAny<IRepositoryItem>())).Returns(true);
            tree.Setup(t => t.GetModification(fileA)).Returns(changed);
            tree.Setup(t => t.GetModification(fileB)).Returns(unchanged);
            var repository = new Mock<IFileRepository>();
            repository.Setup(r => r.GetService(typeof(IModificationTree))).Returns(tree.Object);
            repository.Setup(r => r.GetService(typeof(System.Collections.Generic.IList<IRepositoryFilter>))).Returns(new System.Collections.Generic.List<IRepositoryFilter> { new NullFilter() });
            repository.Setup(r => r.GetFiles()).Returns(new System.Collections.Generic.List<IFile> { fileA, fileB });
            var controller = new Mock<IConnectionTarget>();
            controller.Setup(t => t.GetDirectories(true)).Returns(new System.Collections.Generic.List<string> { @"KRC:\R1" });
            controller.Setup(t => t.GetInfos(It.IsAny<System.Collections.Generic.IEnumerable<string>>(), false)).Returns(new System.Collections.Generic.List<TargetInfo>
            {
                new TargetFileInfo(@"KRC:\R1\a.src", "9", "9"),
                new TargetFileInfo(@"KRC:\R1\b.src", "2", "2"),
            });

            using (var logic = new OutOfSyncLogic(repository.Object, controller.Object))
            {
                logic.Start();
                var deadline = DateTime.Now.AddSeconds(20);
                while (!changed.OutOfSync && DateTime.Now < deadline)
                {
                    System.Threading.Thread.Sleep(50);
                }
            }

            Assert.True(changed.OutOfSync);
            Assert.False(unchanged.OutOfSync);
        }

        [Fact]
        public void AnUnavailableControllerIsRefusedWithTheCodesMessage()
        {
            var source = new FolderConnectionTarget();
            source.Initialize(Path.Combine(this.root, "absent"));
            var destination = new FolderConnectionTarget();
            destination.Initialize(this.root);

            var error = Assert.Throws<SynchronizationException>(() => new SyncManager(null).Initialize(source, destination, null));

            Assert.Equal(BelneVel.WorkOnline.Properties.Resources.SourceNotAvailable, error.Message);
        }
    }
}
