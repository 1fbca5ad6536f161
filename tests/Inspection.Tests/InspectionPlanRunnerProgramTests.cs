/*
 * Runs the inspection plan runner end to end in two ways. Two tests start it as a separate Mono
 * process from the repository's bin folder. One test drives it in process, through the component
 * its shipped configuration starts. Each test instance gets a temporary folder with a projects
 * subfolder, where CreateProject saves one solution per project with a single controller and
 * Main.src. CreatePlan writes a one-step plan that searches for "$OUT[1]", so "Passing" passes and
 * "Failing" fails. The process tests check the combined output and the exit code. The in-process
 * test gets the batch executor and its helpers from the runner component's services.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Extensions;
using BelneVel.AtomsServices.Commands;
using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.BatchExecutor;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.BatchExecutor;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.InspectionCore.VersionIndependent.Logic;
using BelneVel.InspectionCore.VersionIndependent.Logic.Plan;
using BelneVel.CoreUtil.IO;
using Syritia.Components;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace Inspection.Tests
{
    /// <summary>
    /// Starts bin/BelneVel.InspectionPlanRunner.exe under Mono as its users do.
    /// </summary>
    public class InspectionPlanRunnerProgramTests : IDisposable
    {
        /// <summary>
        /// Found once per test run. InspectionFunctionTests reads the same bin folder to load the
        /// runner's configuration.
        /// </summary>
        internal static readonly string Bin = FindBin();

        private readonly string folder = Path.Combine(Path.GetTempPath(), "InspectionPlanRunnerTests" + Guid.NewGuid().ToString("N"));

        public InspectionPlanRunnerProgramTests()
        {
            // Run uses this folder as the working directory, so relative arguments such as
            // projects and plan.xml resolve inside it.
            Directory.CreateDirectory(Path.Combine(this.folder, "projects"));
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void RunOverTwoProjectsStartsItsComponentsFindsBothProjectsAndStopsAtTheReportFolderAccessCheck()
        {
            this.CreateProject("Passing", "DEF Main()\n$OUT[1] = TRUE\nEND");
            this.CreateProject("Failing", "DEF Main()\n$IN[7] = TRUE\nEND");
            this.CreatePlan("plan.xml");

            // Relative paths: the program takes every argument holding '/' for a switch.
            var (exitCode, output) = Run("projectFolderRootPath=projects", "inspectionPlanPath=plan.xml", "reportFolder=reports", "searchMode=Default");

            // The shipped components start (AtomsServices' option handling reaches TheApplication, 014, whose WPF
            // signatures Mono cannot load; the framework reports it and starts the others).
            Assert.Contains("Initialized component framework has been created.", output);
            Assert.Contains("Start-up of component 'AtomsServices' stopped", output);
            // This count line shows that both projects under projects/ were discovered before the
            // run stopped.
            Assert.Contains("2 / 0 projects completed.", output);
            // The report folder check reads the folder's ACL (Directory.GetAccessControl), which Mono does not
            // support on Linux, so the run ends with the code of an inaccessible report folder.
            Assert.Contains("No write access for specified report folder.", output);
            // A Linux process exit code arrives as 0 to 255. Casting to sbyte maps values above
            // 127 back to negative numbers (255 becomes -1), so a negative ReturnCode can compare
            // equal.
            Assert.Equal((int)ReturnCode.ReportDirectoryAccessError, (sbyte)exitCode);
        }

        [Fact]
        public void RunnerComponentOfTheShippedConfigurationInspectsBothProjectsAndWritesTheReports()
        {
            this.CreateProject("Passing", "DEF Main()\n$OUT[1] = TRUE\nEND");
            this.CreateProject("Failing", "DEF Main()\n$IN[7] = TRUE\nEND");
            this.CreatePlan("plan.xml");
            // The report folder is created beforehand because this path skips the runner's own
            // preparation. FullName gives the absolute path the parameters need.
            string reports = Directory.CreateDirectory(Path.Combine(this.folder, "reports")).FullName;
            var framework = new SyritiaComponentFramework(Path.Combine(Bin, "BelneVel.InspectionPlanRunner.exe.config"), null) { UserInteractive = false };
            framework.Init();
            // Every service used below comes from this one component. The folder resolver
            // registered next is therefore the resolver belonging to the same runner whose
            // executor runs the plan.
            var runner = (IServiceProvider)framework.GetComponent("BelneVel.InspectionPlanRunner.InspectionPlanRunnerComponent");
            var parameters = new RunnerParameters
            {
                ProjectFolderPath = Path.Combine(this.folder, "projects"),
                InspectionPlanFilePath = Path.Combine(this.folder, "plan.xml"),
                ReportFolderPath = reports,
                FunctionFolderPath = Bin,
                MaxExecutionDuration = 30,
            };
            ((IFolderResolver)runner.GetService(typeof(IFolderResolver))).RegisterInspectionFunctionsRootPath(Bin);
            // As BatchExecutor.Prepare leaves it after its checks (the report folder's ACL check cannot run under Mono).
            var environment = new RunnerEnvironment { RunnerParameters = parameters };
            // The project files are named after their folders, matching what CreateProject saves.
            // They are listed with Failing first.
            environment.ProjectPaths.Add(Path.Combine(parameters.ProjectFolderPath, "Failing", "Failing.wvs"));
            environment.ProjectPaths.Add(Path.Combine(parameters.ProjectFolderPath, "Passing", "Passing.wvs"));
            // The plan is loaded through the runner's own provider from the file CreatePlan wrote.
            environment.GlobalInspectionPlan = ((IInspectionPlanProvider)runner.GetService(typeof(IInspectionPlanProvider))).LoadInspectionPlan(parameters.InspectionPlanFilePath).InspectionPlan;
            var batchExecutor = (IBatchExecutor)runner.GetService(typeof(IBatchExecutor));

            var result = batchExecutor.Execute(environment, (IBatchExecutorProgressReporter)runner.GetService(typeof(IBatchExecutorProgressReporter)));
            // The report files are checked only after PostProcess, which receives the execution
            // result and the parameters.
            batchExecutor.PostProcess(result, parameters);

            Assert.Equal(ReturnCode.Success, result.ReturnCode);
            // Each project has one result, and the results are told apart by ProjectName.
            Assert.Equal(InspectionResult.Succeeded, result.InspectionPlanRunResults.Single(r => r.ProjectName == "Passing").Result);
            Assert.Equal(InspectionResult.Failed, result.InspectionPlanRunResults.Single(r => r.ProjectName == "Failing").Result);
            Assert.True(File.Exists(result.BatchReportFilePath));
            // A report name holds the project name, the plan's "Outputs" name from CreatePlan, and
            // a varying middle part matched by the wildcard. Passing is checked for its XML
            // report, Failing for its HTML one.
            Assert.Single(Directory.GetFiles(reports, "Passing_Outputs_*_Result.xml"));
            Assert.Single(Directory.GetFiles(reports, "Failing_Outputs_*_Result.html"));
        }

        [Fact]
        public void UnknownSwitchIsReportedWithTheHelpAndTheInvalidArgumentsCode()
        {
            // "/X" contains '/', so the program takes it for a switch and rejects it as unknown.
            var (exitCode, output) = Run("projectFolderRootPath=projects", "/X");

            Assert.Contains("Unhandled argument: /X", output);
            Assert.Contains("projectFolderRootPath", output);
            // The exit code is cast to sbyte for the same reason as in the first test.
            Assert.Equal((int)ReturnCode.FatalErrorInvalidRunnerArguments, (sbyte)exitCode);
        }

        /// <summary>
        /// Walks up from the test's base directory to the first folder that has
        /// bin/BelneVel.InspectionPlanRunner.exe.
        /// </summary>
        private static string FindBin()
        {
            // The program runs from the repository's bin/, as its users start it.
            var directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (directory != null && !File.Exists(Path.Combine(directory.FullName, "bin", "BelneVel.InspectionPlanRunner.exe")))
            {
                directory = directory.Parent;
            }

            // directory is null only if the walk passed the file system root without a match; the
            // result is then "./bin" relative to the working directory.
            return Path.Combine(directory?.FullName ?? ".", "bin");
        }

        private (int, string) Run(params string[] arguments)
        {
            // The executable path is quoted so a Bin containing spaces stays one argument. The
            // arguments themselves are joined unquoted, so none of them may contain a space.
            var startInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "BelneVel.InspectionPlanRunner.exe") + "\" " + string.Join(" ", arguments))
            {
                WorkingDirectory = this.folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var process = Process.Start(startInfo))
            {
                // Stderr is read asynchronously while stdout is read to its end. Reading the two
                // streams one after the other could block if the child fills the stderr pipe
                // first.
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                // Waits up to 120000 ms. If the process has not exited by then, the assertion
                // fails the test.
                Assert.True(process.WaitForExit(120000), "The runner did not end.");
                // Stdout comes first and stderr is appended, so the Contains checks search both
                // streams.
                return (process.ExitCode, output + error.Result);
            }
        }

        /// <summary>
        /// Each project gets its own store, saved as projects/&lt;name&gt;/&lt;name&gt;.wvs and
        /// closed afterwards. The local source is written to the test folder under the project's
        /// name.
        /// </summary>
        private void CreateProject(string name, string program)
        {
            Directory.CreateDirectory(Path.Combine(this.folder, "projects", name));
            var store = new Store();
            store.Solution.New(Path.Combine(this.folder, "projects", name, name + ".wvs"));
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var controller = store.CreateDomainObject<IDeviceController>("KRC1");
            cell.DeviceControllers.Add(controller);
            var source = Path.Combine(this.folder, name + ".src");
            File.WriteAllText(source, program);
            CommandProvider.GetInstance(store).GetCommand<IAddExternalFileCommand>()
                .Execute(controller, new ExternalFileManifest("File", "Copy", "KRC:/R1/Program/Main.src", null, null, null), source, @"KRC\R1\Program\Main.src");
            store.Solution.Save();
            store.Solution.Close();
        }

        private void CreatePlan(string fileName)
        {
            // The plan step refers to the function through this fixed id, the name
            // "InspectProjectFiles" and the two version values, not through a function instance.
            var function = new InspectionFunction(Guid.Parse("62383F98-FE1A-446A-A685-D56F9E53C06C"), "InspectProjectFiles", "Searches project files", new Version(1, 1, 0), new Version(1, 0), SeverityType.Error);
            // "Outputs" is the plan name that appears in the report file names the in-process test
            // expects.
            var plan = new InspectionPlan(Guid.NewGuid(), fileName, "Outputs");
            var step = new InspectionStep(function, new MappedParameterFactory());
            // The step passes where a project file holds $OUT[1] (paths with '/', as Mono's Path splits them).
            step.InspectionStepConfiguration.ParameterConfigurations.Add(new ParameterConfiguration("TextToSearchFor", "System.String", "$OUT[1]"));
            step.InspectionStepConfiguration.ParameterConfigurations.Add(new ParameterConfiguration("SearchDirectory", "System.String", "KRC:/R1"));
            plan.InspectionSteps.Add(step);
            // The plan is written directly under the test folder. The process test passes it as
            // the relative plan.xml, the in-process test as a full path.
            new ConfigurationDataAccess(new FileSystemAccess(), new Logger())
                .SaveInspectionPlan(InspectionPlanProvider.CreateInspectionPlanConfiguration(plan), Path.Combine(this.folder, fileName));
        }
    }
}
