using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.BrisaLio;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.StandardUI;
using Xunit;

namespace Shell.Tests
{
    /// <summary>
    /// Opening a project of an older version as BrisaLio's open takes it (the component itself cannot load under Mono):
    /// the store refuses the older file through the conflict BrisaLio cancels, and the version error is handed to
    /// UpdateManagerService.UpdateProject with the program's platform version (5.0.0.0 where the entry assembly declares
    /// none, BrisaLioComponent.AssemblyPlatformVersion).
    /// </summary>
    public class OldProjectUpdateTests : IDisposable
    {
        private static readonly Version ProgramVersion = new Version(5, 0, 0, 0);

        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "OldProject" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// A project saved as version 4.0 runs through the 4.0 updater (a controller without identifier gets one), is
        /// saved with the program's platform version and then opens without conflict.
        /// </summary>
        [Fact]
        public void ProjectOfVersionFourIsUpdatedByItsUpdater()
        {
            using (var framework = this.StartFramework())
            {
                var store = framework.GetService<IObjectStore>();
                string file = this.SaveProject(store, "4.0.0.0");

                SolutionVersionException refused = OpenRefused(store, file);
                Assert.Equal(new Version(4, 0, 0, 0), refused.SolutionVersion);
                UpdateResult result = UpdateManagerService.UpdateProject(store, new ProgressSink(), refused.SolutionName, refused.SolutionVersion, ProgramVersion, true, true);

                Assert.Equal(UpdateResult.Changed, result);
                store.Solution.Close();
                store.Solution.Open(file);
                var controller = store.DomainObjectManager.GetDomainObjects<ICell>().Single().DeviceControllers.Single();
                Assert.True(Guid.TryParse(controller.Identifier, out _));
                Assert.Equal(ProgramVersion, UpdateManagerService.GetInternalPlatformVersion(file, store));
            }
        }

        /// <summary>
        /// A project of version 2 is refused as BrisaLio reports it (UpdateNotSupported) and left as it was.
        /// </summary>
        [Fact]
        public void ProjectOfVersionTwoIsNotUpdated()
        {
            using (var framework = this.StartFramework())
            {
                var store = framework.GetService<IObjectStore>();
                string file = this.SaveProject(store, "2.4.0.0");

                SolutionVersionException refused = OpenRefused(store, file);
                UpdateResult result = UpdateManagerService.UpdateProject(store, new ProgressSink(), refused.SolutionName, refused.SolutionVersion, ProgramVersion, true, true);

                Assert.Equal(UpdateResult.UnsupportedUpdateVersion, result);
                Assert.Equal(new Version(2, 4, 0, 0), OpenRefused(store, file).SolutionVersion);
            }
        }

        private static SolutionVersionException OpenRefused(IObjectStore store, string file)
        {
            EventHandler<SolutionVersionConflictEventArgs> refuse = (s, e) => e.Cancel = true;
            store.Solution.SolutionVersionConflict += refuse;
            try
            {
                return Assert.Throws<SolutionVersionException>(() => store.Solution.Open(file));
            }
            finally
            {
                store.Solution.SolutionVersionConflict -= refuse;
            }
        }

        private SyritiaComponentFramework StartFramework()
        {
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore");
            StandardUIFramework.GetMainForm();
            var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config"));
            framework.Init();
            Assembly.Load("BelneVel.AtomsImpl");
            return framework;
        }

        /// <summary>
        /// Saves a project with one controller without identifier and writes the given version into its file.
        /// </summary>
        private string SaveProject(IObjectStore store, string version)
        {
            string file = Path.Combine(this.folder, "Old.wvs");
            store.Solution.New(file);
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var controller = store.CreateDomainObject<IDeviceController>("KRC1");
            controller.Identifier = string.Empty;
            cell.DeviceControllers.Add(controller);
            store.Solution.Save();
            store.Solution.Close();

            using (var zip = ZipFile.Open(file, ZipArchiveMode.Update))
            {
                var entry = zip.GetEntry(".objectstore.xml");
                string text;
                using (var reader = new StreamReader(entry.Open()))
                {
                    text = reader.ReadToEnd();
                }

                entry.Delete();
                using (var writer = new StreamWriter(zip.CreateEntry(".objectstore.xml").Open()))
                {
                    writer.Write(new Regex(" Version=\"[^\"]*\"").Replace(text, " Version=\"" + version + "\"", 1));
                }
            }

            return file;
        }
    }
}
