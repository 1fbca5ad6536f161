/*
 * Runs two inspection functions against an object store built inside a temporary folder unique to
 * each test, and checks what the read-only store wrapper refuses to do. A test creates a store
 * with a new solution in that folder, adds a cell and device controllers, and attaches Main.src
 * files through the add-external-file command. It then wraps the store in ReadOnlyObjectStore,
 * registers the wrapper in a Container, sets parameter values on the function's context by
 * identifier and validates through the context adapter. xUnit builds a new instance for every
 * test, so the constructor creates a folder per test and Dispose deletes it. The assembly
 * attribute runs the test classes one after another because they share static stores.
 */
using System;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Extensions;
using BelneVel.AtomsServices.Commands;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.InspectionCore.VersionIndependent.Logic;
using BelneVel.InspectionCore.VersionMapping;
using BelneVel.InspectionCoreFunctions.VersionDependent.ApiV1_0_0;
using BelneVel.InspectionCoreFunctions.VersionDependent.ApiV1_1_0;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;
using BelneVel.InspectionFunctionApi.Implementation.ReadOnlySyritiaComponents;
using Syritia.Components;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

// The test classes share static stores (command provider, component framework): they run one after the other.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Inspection.Tests
{
    public class InspectionFunctionTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so the name is safe as a path and no
        /// two runs share a folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "InspectionFunctionTests" + Guid.NewGuid().ToString("N"));

        public InspectionFunctionTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            // The recursive delete also removes the solution file and the copied source files the
            // test left there.
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// "$OUT[1]" appears on the second line of Main.src, so the search must succeed and name
        /// the file; "$IN[7]" appears nowhere, so it must fail and name no file.
        /// </summary>
        [Theory]
        [InlineData("$OUT[1]", true)]
        [InlineData("$IN[7]", false)]
        public void InspectProjectFilesRunsOnTheProjectThroughTheReadOnlyObjectStore(string text, bool found)
        {
            var store = new Store();
            store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var controller = store.CreateDomainObject<IDeviceController>("KRC1");
            cell.DeviceControllers.Add(controller);
            var source = Path.Combine(this.folder, "Main.src");
            File.WriteAllText(source, "DEF Main()\n$OUT[1] = TRUE\nEND");
            // The file is added under the manifest target "KRC:/R1/Program/Main.src", and the
            // assertions expect that same form in the result messages.
            CommandProvider.GetInstance(store).GetCommand<IAddExternalFileCommand>()
                .Execute(controller, new ExternalFileManifest("File", "Copy", "KRC:/R1/Program/Main.src", null, null, null), source, @"KRC\R1\Program\Main.src");

            var container = new Container();
            // Only the read-only wrapper is registered, so the function reaches the project
            // through it and not through the writable store.
            container.Register<IReadOnlyObjectStore>(new ReadOnlyObjectStore(store));
            var function = new InspectProjectFilesFunction();
            var context = function.CreateInspectionFunctionContext(container);
            context.ParameterValues.First(v => v.Parameter.Identifier == "TextToSearchFor").Value = text;
            // Path.GetDirectoryName splits on '/' only under Mono, so the paths here use '/'.
            context.ParameterValues.First(v => v.Parameter.Identifier == "SearchDirectory").Value = "KRC:/R1";
            // Validate receives the adapter built around the context, not the context itself.
            var result = function.Validate(function.CreateInspectionFunctionContextAdapter(context));

            Assert.Equal(found, result.Succeeded);
            Assert.Equal(found, result.Messages.Contains("KRC:/R1/Program/Main.src"));
        }

        [Fact]
        public void InspectProjectFilesFindsAWholeWordAtTheStartOfALine()
        {
            var store = new Store();
            store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            // The text sits at the start of a line, right after a newline, and the
            // match-whole-word option is set to true.
            this.AddControllerWithMainSrc(store, cell, "KRC1", "DEF Main()\n$OUT[1] = TRUE\nEND");

            var result = this.InspectProjectFiles(store, "$OUT[1]", true);

            Assert.True(result.Succeeded);
            Assert.Contains("KRC:/R1/Program/Main.src", result.Messages);
        }

        [Fact]
        public void InspectProjectFilesFailsWhenALaterControllerHasNoMatchingFile()
        {
            var store = new Store();
            store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            this.AddControllerWithMainSrc(store, cell, "KRC1", "DEF Main()\n$OUT[1] = TRUE\nEND");
            this.AddControllerWithMainSrc(store, cell, "KRC2", "DEF Main()\n$OUT[2] = TRUE\nEND");

            // Each of the two controllers has a file at the same project path, but only KRC1's
            // contains "$OUT[1]": the search is expected to fail while still reporting the one
            // matching path.
            var result = this.InspectProjectFiles(store, "$OUT[1]", false);

            Assert.False(result.Succeeded);
            Assert.Single(result.Messages, "KRC:/R1/Program/Main.src");
        }

        [Fact]
        public void AnInvertedIsSpecifiedOptionInstalledFailsOnTheRequestedVersionOfALaterController()
        {
            var store = new Store();
            store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            // KRC1 gets the option with MinVersion 1.0 and KRC2 gets it with MinVersion 2.0, each
            // under the same identifier.
            foreach (var version in new[] { new Version(1, 0), new Version(2, 0) })
            {
                var controller = store.CreateDomainObject<IDeviceController>("KRC" + version.Major);
                cell.DeviceControllers.Add(controller);
                var option = store.CreateDomainObject<IOptionDescription>("GripperTech");
                option.Identifier = "GripperTech";
                option.MinVersion = version;
                controller.Options.Add(option);
            }

            var readOnlyStore = new ReadOnlyObjectStore(store);
            var container = new Container();
            container.Register<IReadOnlyObjectStore>(readOnlyStore);
            // This function also resolves IReadOnlySolution, which is taken from the wrapper's
            // Solution by a cast.
            container.Register<IReadOnlySolution>((IReadOnlySolution)readOnlyStore.Solution);
            var function = new IsSpecifiedOptionInstalledInspectionFunction();
            var context = function.CreateInspectionFunctionContext(container);
            context.ParameterValues.First(v => v.Parameter.Identifier == "OptionName").Value = "GripperTech";
            // The requested version 2.0 is the one set on KRC2's option; with the invert flag on,
            // finding the option counts as the failure, and the single message reports that.
            context.ParameterValues.First(v => v.Parameter.Identifier == "OptionVersion").Value = "2.0";
            context.ParameterValues.First(v => v.Parameter.Identifier == "InvertFunctionParam").Value = true;
            var result = function.Validate(function.CreateInspectionFunctionContextAdapter(context));

            Assert.False(result.Succeeded);
            Assert.Equal("The option GripperTech with version 2.0 is in the project but it has been inverted and is not expected in the project..", Assert.Single(result.Messages));
        }

        [Fact]
        public void FunctionsOfEveryApiVersionAreFoundThroughTheComponentsThePlanRunnerConfigures()
        {
            // The runner's shipped component list.
            var framework = new SyritiaComponentFramework(Path.Combine(InspectionPlanRunnerProgramTests.Bin, "BelneVel.InspectionPlanRunner.exe.config"), null);
            // Init loads the components named in the runner's configuration file, and it must run
            // before the provider asks for functions.
            framework.Init();
            var folders = new FolderResolver();
            // The root path for functions is the test's own folder, which is still empty; the test
            // expects no messages and both functions to be found by name.
            folders.RegisterInspectionFunctionsRootPath(this.folder);

            var result = new InspectionFunctionProvider(framework, folders, new InspectionLogger()).GetAllInspectionFunctions();

            Assert.Empty(result.Messages);
            Assert.Contains(result.InspectionFunctions, f => f.Name == new IsSpecifiedOptionInstalledInspectionFunction().Name);
            Assert.Contains(result.InspectionFunctions, f => f.Name == new InspectProjectFilesFunction().Name);
        }

        [Fact]
        public void TheReadOnlyArchiveOfAProjectRefusesToReopenItForWriting()
        {
            var store = new Store();
            var path = Path.Combine(this.folder, "Cell.wvs");
            store.Solution.New(path);
            // Save writes the solution to disk, which gives the archive a data source to reopen.
            store.Solution.Save();
            var archive = new ReadOnlyObjectStore(store).Archive;

            // Asking the read-only archive for ReadWrite access throws NotSupportedException.
            Assert.Throws<NotSupportedException>(() => archive.Open(archive.DataSource, FileAccess.ReadWrite));
        }

        [Fact]
        public void TheReadOnlyObjectStoreRefusesToRepair()
        {
            var store = new Store();
            store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));

            // Passing true asks Validate to repair the store, and the read-only wrapper throws
            // NotSupportedException instead.
            Assert.Throws<NotSupportedException>(() => new ReadOnlyObjectStore(store).Validate(true));
        }

        private void AddControllerWithMainSrc(Store store, ICell cell, string name, string content)
        {
            var controller = store.CreateDomainObject<IDeviceController>(name);
            cell.DeviceControllers.Add(controller);
            // The controller's name is used as a prefix on the local file, so the sources do not
            // overwrite each other in the folder, even though each one is added at the same
            // project path.
            var source = Path.Combine(this.folder, name + "Main.src");
            File.WriteAllText(source, content);
            CommandProvider.GetInstance(store).GetCommand<IAddExternalFileCommand>()
                .Execute(controller, new ExternalFileManifest("File", "Copy", "KRC:/R1/Program/Main.src", null, null, null), source, @"KRC\R1\Program\Main.src");
        }

        /// <summary>
        /// Unlike the theory above, this helper also sets MatchWholeWord, and it returns the result
        /// type of the 1.1.0 API contracts.
        /// </summary>
        private BelneVel.InspectionFunctionApi.V1_1_0.Contracts.InspectionFunctionValidationResult InspectProjectFiles(Store store, string text, bool matchWholeWord)
        {
            var container = new Container();
            container.Register<IReadOnlyObjectStore>(new ReadOnlyObjectStore(store));
            var function = new InspectProjectFilesFunction();
            var context = function.CreateInspectionFunctionContext(container);
            context.ParameterValues.First(v => v.Parameter.Identifier == "TextToSearchFor").Value = text;
            context.ParameterValues.First(v => v.Parameter.Identifier == "SearchDirectory").Value = "KRC:/R1";
            context.ParameterValues.First(v => v.Parameter.Identifier == "MatchWholeWord").Value = matchWholeWord;
            return function.Validate(function.CreateInspectionFunctionContextAdapter(context));
        }
    }
}
