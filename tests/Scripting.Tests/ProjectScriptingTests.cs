using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServices.OptionHandling.Dependencies;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.AtomsServices.OptionHandling.FileDelete;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.AtomsServices.OptionHandling.Logging;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.ToolBaseManagement.ToolBaseManagementService;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.Scripting.Extensions;
using Landalia.WorkVisual.ScriptingComponent;
using Landalia.WorkVisual.ScriptingComponent.ScriptingObjects;
using Microsoft.CodeAnalysis.Scripting;
using Moq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using Xunit;

namespace Scripting.Tests
{
    /// <summary>
    /// Scripts on a project the test builds (cell, controller KRC1 and a six-axis robot) in the object store and machine
    /// data components of wvsr.exe.config with the atoms services: the scripting extensions wvsr.exe.config lists are
    /// registered and referenced as 111's script execution service does, and the script reaches the controller through
    /// 111's scripting cell on its domain object service. The solution (its project access needs BrisaLio's update
    /// manager) hands over that cell; catalogs are the atoms services', the user interface is not used.
    /// </summary>
    public class ProjectScriptingTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "wvsr-project-" + Guid.NewGuid().ToString("N"))).FullName;

        private readonly SyritiaComponentFramework framework;

        private readonly IDeviceController controller;

        public ProjectScriptingTests()
        {
            // wvsr.exe.config's object store and machine data components; the atoms services as the shell tests add them.
            string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wvsr.exe.config"));
            text = Regex.Replace(text, "\\s*<Component Name=\"([^\"]*)\"[^>]*/>", m => m.Groups[1].Value == "ObjectStore" || m.Groups[1].Value == "MadaConfiguration" ? m.Value : string.Empty);
            string config = Path.Combine(this.folder, "wvsr.exe.config");
            File.WriteAllText(config, text);
            this.framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config"));
            this.framework.Add(new AtomsServicesComponent(), "AtomsServices");
            System.Reflection.Assembly.Load("BelneVel.AtomsImpl");
            this.framework.Init();
            this.controller = NewProject((IObjectStore)this.framework.GetService(typeof(IObjectStore)), Path.Combine(this.folder, "Cell.wvs"));
        }

        public void Dispose()
        {
            this.framework.Dispose();
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// Tools and bases (160, "toolBase"): a script creates a base of the controller's robot and lists it; the base is
        /// a frame reference of the robot's flange in the project.
        /// </summary>
        [Fact]
        public void ScriptCreatesABaseOfTheRobot()
        {
            IScriptSubmissionExecution execution = this.Run(
                "var toolsAndBases = Solution.Cell.Controllers.First().GetToolsAndBases();\n" +
                "toolsAndBases.CreateBase(3, \"Table\");\n" +
                "string.Join(\", \", toolsAndBases.GetBases().Select(b => b.Index + \":\" + b.Name))");

            Assert.Empty(execution.Errors);
            Assert.Null(execution.Exception);
            Assert.Equal("3:Table", execution.ReturnValue);
            var robot = this.controller.ActiveDevices.OfType<IKinematicMachine>().Single();
            Assert.Equal("Table", robot.KinematicNodes["A6"].GeometricStates[0].FrameReferences.Single().Name);
        }

        /// <summary>
        /// Tools and bases (160, "toolBase"): the tools of the controller are its tools only; a base of the robot is
        /// not listed among them.
        /// </summary>
        [Fact]
        public void ScriptListsToolsWithoutTheBases()
        {
            IScriptSubmissionExecution execution = this.Run(
                "var toolsAndBases = Solution.Cell.Controllers.First().GetToolsAndBases();\n" +
                "toolsAndBases.CreateTool(1, \"Gripper\");\n" +
                "toolsAndBases.CreateBase(3, \"Table\");\n" +
                "string.Join(\", \", toolsAndBases.GetTools().Select(t => t.Index + \":\" + t.Name))");

            Assert.Empty(execution.Errors);
            Assert.Null(execution.Exception);
            Assert.Equal("1:Gripper", execution.ReturnValue);
        }

        /// <summary>
        /// Machine data (151, "mada"): a script reads the software limits of the robot's axes from the controller's
        /// machine data services.
        /// </summary>
        [Fact]
        public void ScriptReadsTheSoftwareLimitsOfTheRobotAxes()
        {
            IScriptSubmissionExecution execution = this.Run(
                "var robot = Solution.Cell.Controllers.First().Machines.First();\n" +
                "string.Join(\", \", robot.Axes.Select(a => a.GetSoftBoundLower() + \"..\" + a.GetSoftBoundUpper()))");

            Assert.Empty(execution.Errors);
            Assert.Null(execution.Exception);
            Assert.Equal("-170..170, -140..-5, -120..155, -185..185, -120..120, -350..350", execution.ReturnValue);
        }

        /// <summary>
        /// Machine data (151, "mada"): a script asks whether the transformation of a robot whose machine data do not
        /// disable it is enabled.
        /// </summary>
        [Fact]
        public void ScriptReadsThatTheTransformationOfTheRobotIsEnabled()
        {
            this.controller.ActiveDevices.OfType<IKinematicMachine>().Single().PropertiesRoot.CreateProperty("Mada/Krc/TrafoDisabled", false);

            IScriptSubmissionExecution execution = this.Run("Solution.Cell.Controllers.First().Machines.First().GetTransformationEnabled()");

            Assert.Empty(execution.Errors);
            Assert.Null(execution.Exception);
            Assert.Equal(true, execution.ReturnValue);
        }

        /// <summary>
        /// File system (111): a script's search of all folders by name also finds a folder of that name below a folder
        /// of another name.
        /// </summary>
        [Fact]
        public void ScriptFindsAFolderByNameBelowAFolderOfAnotherName()
        {
            IScriptSubmissionExecution execution = this.Run(
                "var fileSystem = Solution.Cell.Controllers.First().FileSystem;\n" +
                "fileSystem.CreateDirectory(\"Program\").CreateDirectory(\"Data\");\n" +
                "string.Join(\", \", fileSystem.GetDirectories(\"Data\", System.IO.SearchOption.AllDirectories).Select(d => d.Name))");

            Assert.Empty(execution.Errors);
            Assert.Null(execution.Exception);
            Assert.Equal("Data", execution.ReturnValue);
        }

        /// <summary>
        /// Options (111, "Options.Add"): a script adds an option of an option package catalog that depends on an option
        /// neither the controller nor any catalog has; the installation data carry that error, so the scripting
        /// behaviour refuses the installation as the controller and dialog behaviours do, and the controller stays
        /// without the option. The command's option handling is built as its constructor builds it, on an option
        /// packages folder of the test: the constructor reads that folder from 014's TheApplication, which Mono cannot load.
        /// </summary>
        [Fact]
        public void ScriptAddingAnOptionWhoseInstallationDataCarryErrorsIsRefused()
        {
            string catalogFile = Path.Combine(this.folder, "TECH_X.afc");
            var catalogStore = new Syritia.Internal.ObjectStore.Model.ObjectStore();
            catalogStore.Solution.NewCatalog(catalogFile);
            var option = catalogStore.CreateDomainObject<IOptionDescription>("Option");
            option.DisplayName = "TECH_X";
            option.Identifier = "TECH_X";
            option.MinVersion = new Version(1, 0, 0);
            var dependency = catalogStore.CreateDomainObject<IDependencyDescription>("TECH_BASE");
            dependency.Identifier = "TECH_BASE";
            dependency.DependencyType = "Option";
            option.AllDependencies.Add(dependency);
            catalogStore.Solution.WorkingCatalog.Add((IObject)option);
            catalogStore.Solution.Save();
            var store = (IObjectStore)this.framework.GetService(typeof(IObjectStore));
            store.Solution.AddCatalog(catalogFile);
            var addOption = new AddOptionCommand(store, this.NewOptionContext(store));

            IScriptSubmissionExecution execution = this.Run("Solution.Cell.Controllers.First().Options.Add(\"TECH_X\")", Mock.Of<ICommandProvider>(p => p.GetCommand<IAddOptionCommand>() == addOption));

            Assert.Equal("Update canceled by user.", Assert.IsType<OperationCanceledException>(execution.Exception).Message);
            Assert.Empty(this.controller.Options);
        }

        /// <summary>
        /// ExecuteScript's run below the script host (111's ScriptExecutionService, its environment a test double as
        /// TheApplication cannot load here): a script file that lists the project's controllers returns wvsr's exit
        /// code; one that does not compile gives the compilation error code and its diagnostics.
        /// </summary>
        [Fact]
        public void ExecutedScriptListsTheControllersAndGivesTheExitCode()
        {
            // As wvsr Init writes them: the script loads scriptrunner.csx, which references the runner's assemblies.
            File.WriteAllText(Path.Combine(this.folder, "scriptrunner.csx"), "#r \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Landalia.Logging.dll") + "\"\nusing Landalia.Logging;\n");
            string script = Path.Combine(this.folder, "main.csx");
            File.WriteAllText(script, "#load \"scriptrunner.csx\"\nvar names = Solution.Cell.Controllers.Select(c => c.DisplayName).ToList();\nLogger.Info(string.Join(\", \", names));\nreturn names.SequenceEqual(new[] { \"KRC1\" }) ? 7 : 1;\n");
            var service = new ScriptExecutionService(this.NewContainer());
            Exception failure = null;
            service.ScriptExecutionFinished += (s, e) => failure = e.Exception;
            var options = new ScriptExecutionOptions(script, null, ScriptMode.Normal);

            int exitCode = service.Execute(File.ReadAllText(script), options);
            Assert.True(exitCode == 7, failure?.ToString());
            Assert.Equal(ScriptExecutorReturnCodes.ScriptCompilationError, service.Execute("return undefinedName;", options));
            Assert.Contains("CS0103", Assert.IsType<CompilationErrorException>(failure).Diagnostics.Single().ToString());
        }

        private IScriptSubmissionExecution Run(string script, ICommandProvider commands = null)
        {
            var container = this.NewContainer(commands);
            var extensionManager = container.Resolve<IScriptingExtensionManager>();
            foreach (IExportDescription description in extensionManager.GetExports())
            {
                container.Register(description.ExportType, description.Implementation);
            }

            ScriptOptions options = ScriptOptions.Default.AddReferences(extensionManager.GetExtensionAssemblies()).AddReferences(typeof(ScriptRunner).Assembly)
                .AddImports(extensionManager.GetScriptImports()).AddImports("System.Linq");
            var host = new ScriptHost(container.Resolve<IScriptRunner>(), container.Resolve<IScriptRunnerEnvironment>(), container.Resolve<IScriptingSolution>());
            return new ScriptEngine(host, options).ExecuteSubmission(script);
        }

        /// <summary>
        /// The scripting container as 111's component fills it (over the component framework): the extensions
        /// wvsr.exe.config lists (here tools and bases, machine data), the runner, the domain object service on the
        /// project's store with the atoms services' catalogs and the given commands; the solution hands over 111's
        /// scripting cell, the environment is a double.
        /// </summary>
        private Container NewContainer(ICommandProvider commands = null)
        {
            string[] assemblies = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wvsr.exe.config"))
                .Descendants("ScriptingExtension").Select(e => (string)e.Attribute("Assembly"))
                .Where(a => a == "Landalia.WorkVisual.Scripting.ToolsAndBases" || a == "Landalia.WorkVisual.Scripting.MadaConfiguration").ToArray();

            var container = new Container(this.framework);
            container.Register<IScriptingExtensionManager>(new ScriptingExtensionManager(assemblies.Select(a => new ScriptingExtensionConfiguration { Assembly = a }).ToArray()));
            var store = (IObjectStore)this.framework.GetService(typeof(IObjectStore));
            container.Register<IToolBaseManagement>(new ToolBaseManagementService(store, null));
            var domainObjectService = new DomainObjectService(store, (ICatalogService)this.framework.GetService(typeof(ICatalogService)), commands ?? Mock.Of<ICommandProvider>(), Mock.Of<IUIFramework2>(), Mock.Of<IMachineCatalogService>());
            container.Register<IDomainObjectService>(domainObjectService);
            var solution = new Mock<IScriptingSolution>();
            solution.Setup(s => s.Cell).Returns(new ScriptingCell(container, domainObjectService));
            container.Register<IScriptingSolution>(solution.Object);
            container.Register<IScriptRunnerEnvironment>(Mock.Of<IScriptRunnerEnvironment>());
            container.Register<IOptionPackageScripting>(Mock.Of<IOptionPackageScripting>());
            container.Register<IScriptRunner, ScriptRunner>();
            return container;
        }

        /// <summary>076's option handling of a store that serves none (AddOptionCommand's own construction).</summary>
        private OptionHandlingOperationContext NewOptionContext(IObjectStore store)
        {
            var manipulationHistory = new FileManipulationHistoryManager();
            var infoBuilder = new DependencyFileInfoBuilder();
            var matcher = new DependencyFileInformationMatcher();
            var fileHistory = new FileHistoryManager(infoBuilder);
            var walker = new DependencyHierarchyWalker(new KopFileDependencyReader(new LegacyDependencyReader(this.folder)));
            var generator = new OptionInstructionGenerator(walker, new OptionCompatibilityAnalyzer(walker), new OptionReinstallRecognizer(fileHistory, manipulationHistory));
            var movedFiles = new MovedOptionExternalFilesInR1Handler(new ExternalFilesUtilitiesWrapper());
            var removeFilter = new OptionExternalFileToRemoveFilter();
            var defaultFiles = store.GetService<IDefaultFileProvider>();
            var modifiedFiles = new OptionModifiedFilesProvider(new OptionFileDeleteProvider(), fileHistory, manipulationHistory, store, defaultFiles, infoBuilder, matcher, new FileManipulationTargetFileBlacklistProvider(), movedFiles, removeFilter);
            var duplicator = new OptionDescriptionDuplicator();
            var accessRights = store.GetService<IAccessRightsManager>();
            return new OptionHandlingOperationContext(store.GetService<IProjectMonitoring>(), defaultFiles, accessRights, store.GetService<IOptionFileUpdateService>(), store.GetService<IOptionFileDeleteService>(), generator, store.GetService<IOptionFileManipulationService>(), duplicator, fileHistory, manipulationHistory,
                new OptionInstallationDataGenerator(modifiedFiles, duplicator, accessRights, infoBuilder, matcher), new AddOptionCommandDefaultBehavior(store), new OptionHandlingLogger(), movedFiles, removeFilter, null);
        }

        /// <summary>A project with controller KRC1 and a six-axis robot with its software limits.</summary>
        private static IDeviceController NewProject(IObjectStore store, string path)
        {
            double[] lower = { -170, -140, -120, -185, -120, -350 };
            double[] upper = { 170, -5, 155, 185, 120, 350 };
            store.Solution.New(path);
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var deviceController = store.CreateDomainObject<IDeviceController>("KRC1");
            deviceController.DisplayName = "KRC1";
            deviceController.FirmwareVersion = "8.6.0";
            cell.DeviceControllers.Add(deviceController);
            var robot = store.CreateDomainObject<IKinematicMachine>("Robot");
            robot.DisplayName = "Robot";
            cell.PhysicalObjects.Add(robot);
            robot.KinematicNodeGroups.AddNew("MainAxes").PropertiesRoot.CreateProperty("Mada/Krc/GroupType", KinematicGroupType.MainAxisModel.ToString());
            IFrameReference previous = null;
            for (int axis = 1; axis <= 6; axis++)
            {
                var node = robot.KinematicNodes.AddNew("A" + axis);
                node.MasterDrive = store.CreateDomainObject<IDrive>("Drive" + axis);
                node.PropertiesRoot.CreateProperty("Mada/SoftwareBoundLower", lower[axis - 1]);
                node.PropertiesRoot.CreateProperty("Mada/SoftwareBoundUpper", upper[axis - 1]);

                // The kinematic chain: each axis sits on a frame of the axis before it, A6 (the flange) ends it.
                IGeometricState state = node.GeometricStates.AddNew("A" + axis);
                state.ParentFrame = previous;
                previous = axis < 6 ? state.FrameReferences.AddNew("A" + (axis + 1)) : null;
            }

            deviceController.ActiveDevices.Add(robot);
            return deviceController;
        }
    }
}
