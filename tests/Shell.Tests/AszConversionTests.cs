using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using Syritia.Components;
using Syritia.ObjectStore;
using Xunit;

namespace Shell.Tests
{
    /// <summary>
    /// BrisaLio's conversion of a controller archive (.asz) into a project (ConvertAszProjectFilter's Finish through
    /// ConvertCompressedFile), below the component, which Mono cannot load (TheApplication): the steps it takes on a
    /// helper store made as GetHelperStore makes it, on the shell's object store.
    /// </summary>
    public class AszConversionTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "AszConversion" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// A controller's archive of a project with one controller (written as a project is deployed) is copied,
        /// opened and closed in a helper store, which leaves the project file beside the copy; that project opens
        /// in the shell's store with the controller.
        /// </summary>
        [Fact]
        public void ControllerArchiveIsConvertedIntoAProject()
        {
            string config = ShellConfig.With(this.folder, "ObjectStore");
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Init();
                Assembly.Load("BelneVel.AtomsImpl");
                var store = framework.GetService<IObjectStore>();
                store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
                var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
                cell.DeviceControllers.Add(store.CreateDomainObject<IDeviceController>("KRC1"));
                string archive = Path.Combine(this.folder, "KRC1" + store.Configuration.DeployedProjectExtension);
                store.Solution.Deploy(archive);
                store.Solution.Close();

                string converted = Path.ChangeExtension(archive, store.Configuration.ProjectExtension);
                string deployedPath = Path.GetTempPath() + Guid.NewGuid() + store.Configuration.DeployedProjectExtension;
                File.Copy(archive, deployedPath, true);
                using (IObjectStore helpStore = framework.GetService<IObjectStoreManager>().Create())
                {
                    helpStore.Configuration.ProjectExtension = store.Configuration.ProjectExtension;
                    helpStore.Configuration.DeployedProjectExtension = store.Configuration.DeployedProjectExtension;
                    helpStore.Configuration.ArchiveType = store.Configuration.ArchiveType;
                    helpStore.Solution.Open(deployedPath);
                    helpStore.Solution.Close();
                }

                string projectFile = Path.ChangeExtension(deployedPath, store.Configuration.ProjectExtension);
                File.Copy(projectFile, converted, true);
                File.Delete(deployedPath);
                File.Delete(projectFile);

                store.Solution.Open(converted);
                Assert.Equal(converted, store.Solution.ConnectionString);
                Assert.Equal(new[] { "KRC1" }, store.DomainObjectManager.GetDomainObject<ICell>().DeviceControllers.Select(c => c.Name));
                store.Solution.Close();
            }
        }

        /// <summary>
        /// An archive that holds no project fails to open in the helper store (the conversion reports the open error)
        /// and leaves no project file beside it.
        /// </summary>
        [Fact]
        public void ArchiveWithoutProjectIsRefused()
        {
            string config = ShellConfig.With(this.folder, "ObjectStore");
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Init();
                string deployedPath = Path.Combine(this.folder, "Other.asz");
                using (var zip = System.IO.Compression.ZipFile.Open(deployedPath, System.IO.Compression.ZipArchiveMode.Create))
                {
                    zip.CreateEntry("KRC/Roboter/Program/main.src");
                }

                using (IObjectStore helpStore = framework.GetService<IObjectStoreManager>().Create())
                {
                    Assert.Throws<InvalidDataException>(() => helpStore.Solution.Open(deployedPath));
                    Assert.False(helpStore.Solution.IsOpen);
                }

                Assert.False(File.Exists(Path.ChangeExtension(deployedPath, ".wvs")));
            }
        }
    }
}
