using System;
using System.IO;
using System.Linq;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.WorkOnline;
using BelneVel.WorkOnline.Connections;
using BelneVel.WorkOnline.Modifications;
using BelneVel.WorkOnline.Repository;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Synchronization;
using BelneVel.WorkOnline.ViewModel;
using Xunit;

namespace Online.Tests
{
    /// <summary>
    /// Controller files (issue 19, 182): attaching a controller's files (a folder connection, as the
    /// explorer's folder dialog makes one) and how far it runs here. The synchronisation refuses an
    /// unavailable controller with the code's message; a project repository stops at its creation
    /// (kernel32's directory listing). The folder connection and the mirror paths (KRC:\...) are
    /// written with Windows separators, so files are not copied here either.
    /// </summary>
    public class ControllerFilesJobTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "wo-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            try { Directory.Delete(this.root, true); } catch (IOException) { }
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

        [Fact]
        public void AProjectRepositoryStopsUnderMonoAtTheNativeDirectoryListing()
        {
            // The repository lists its folder through kernel32's FindFirstFileW (FastDirectory), so
            // on Mono here the repository, and with it attaching, uploading and the explorer, stops
            // at its creation.
            var path = this.Controller();

            Assert.Throws<EntryPointNotFoundException>(() => new FileSystemRepository(path));
        }

        private string Controller()
        {
            var controller = Path.Combine(this.root, "controller");
            Directory.CreateDirectory(Path.Combine(controller, "R1", "Program"));
            Directory.CreateDirectory(Path.Combine(controller, "R1", "System"));
            File.WriteAllText(Path.Combine(controller, "R1", "Program", "a.src"), "DEF a()\r\nEND\r\n");
            return controller;
        }
    }
}
