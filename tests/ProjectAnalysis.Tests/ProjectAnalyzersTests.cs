/*
 * Runs an analyzer from end to end. It builds an object store with a cell, a controller and two
 * external files whose archive paths differ only in a folder whose name has a dot in it. The
 * invalid-path-name analyzer is loaded by its type name from a configuration, registered with the
 * analyzer manager and run over the cell. The view model that receives the results must end up
 * with exactly one result, and that result names the dotted folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Extensions;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.ProjectAnalysis;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ProjectAnalysis.Ioc;
using BelneVel.ProjectAnalysis.View;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace ProjectAnalysis.Tests
{
    public class ProjectAnalyzersTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ProjectAnalyzersTests" + Guid.NewGuid().ToString("N"));

        public ProjectAnalyzersTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            // Removes the folder holding the new solution file after each test.
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void ConfiguredInvalidPathNameAnalyzerRunByTheManagerReportsTheFolderWithADotOnly()
        {
            var store = new Store();
            store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var controller = store.CreateDomainObject<IDeviceController>("KRC1");
            cell.DeviceControllers.Add(controller);
            // Only the second path has a dot inside a folder name; the first is the control case.
            foreach (var path in new[] { @"KRC\R1\Program\Good.src", @"KRC\R1\Pro.gram\Bad.src" })
            {
                var file = store.CreateDomainObject<IExternalFile>(Path.GetFileName(path));
                file.ArchiveFolderPath = path;
                controller.ExternalFiles.Add(file);
            }

            // As the analysis component loads the analyzers listed in its configuration.
            var container = new Container();
            container.Register<IAnalyzerLogger>(c => AnalyzerLogger.GetInstance()).WithLifetime(Lifetime.Singleton);
            container.Register<ICommandProvider>(CommandProvider.GetInstance(store));
            var configuration = new ProjectAnalysisConfiguration();
            // The type is given as "type name, assembly name", the .NET form for a type in another
            // assembly.
            configuration.Analyzers.Add(new ProjectAnalyzerConfigElement { Name = "InvalidPathName", Type = "BelneVel.ProjectAnalyzers.FileConsistency.InvalidPathNameAnalyzer, BelneVel.ProjectAnalyzers" });
            var loaded = new List<IProjectAnalyzer>();
            // The loader hands each analyzer it creates to loaded.Add; Assert.Single below
            // requires that exactly one was loaded.
            new AnalyzerLoader(container, null, AnalyzerLogger.GetInstance()).LoadAnalyzers(configuration, loaded.Add);

            // Registered with the analyzer manager, which runs it over the cell and hands its results to the analysis view.
            // Made off the test thread, so it holds no xunit context to post results to later (the shell makes it on the UI thread).
            var notifications = System.Threading.Tasks.Task.Run(() => new AnalyzerViewModel(null)).Result;
            var manager = new AnalyzerManager(AnalyzerLogger.GetInstance(), notifications, null);
            manager.AddAnalyzer(Assert.Single(loaded));
            // Runs the manager's own list, which holds only the analyzer just added.
            manager.RunAnalyzers(cell, manager.Analyzers);

            var result = Assert.Single(notifications.Notifications);
            // Good.src must produce nothing, otherwise Single fails; the one result must mention
            // Pro.gram.
            Assert.Contains("Pro.gram", result.Message);
        }
    }
}
