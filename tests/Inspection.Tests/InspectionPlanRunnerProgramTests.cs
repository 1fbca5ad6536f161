using System;
using System.Diagnostics;
using System.IO;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Extensions;
using BelneVel.AtomsServices.Commands;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;
using BelneVel.InspectionCore.VersionIndependent.Logic;
using BelneVel.InspectionCore.VersionIndependent.Logic.Plan;
using BelneVel.CoreUtil.IO;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace Inspection.Tests
{
    /// <summary>
    /// Starts bin/BelneVel.InspectionPlanRunner.exe under Mono as its users do.
    /// </summary>
    public class InspectionPlanRunnerProgramTests : IDisposable
    {
        internal static readonly string Bin = FindBin();

        private readonly string folder = Path.Combine(Path.GetTempPath(), "InspectionPlanRunnerTests" + Guid.NewGuid().ToString("N"));

        public InspectionPlanRunnerProgramTests()
        {
            Directory.CreateDirectory(Path.Combine(this.folder, "projects"));
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void RunOverTwoProjectsStopsWhereTheAtomsServicesComponentReachesTheWpfApplication()
        {
            this.CreateProject("Passing", "DEF Main()\n$OUT[1] = TRUE\nEND");
            this.CreateProject("Failing", "DEF Main()\n$IN[7] = TRUE\nEND");
            this.CreatePlan("plan.xml");

            // Relative paths: the program takes every argument holding '/' for a switch.
            var (exitCode, output) = Run("projectFolderRootPath=projects", "inspectionPlanPath=plan.xml", "reportFolder=reports", "searchMode=Default");

            Assert.Contains("Runner parameters validated", output);
            Assert.Contains("Initialize component framework.", output);
            // The shipped configuration lists AtomsServices (the runner's project contexts need its
            // IFileModelWrapperProvider); its start reads TheApplication (014), whose WPF members Mono cannot load.
            Assert.Contains("PresentationFramework", output);
            Assert.Contains("Component framework could not be created and initialized without errors.", output);
            Assert.Equal((int)ReturnCode.ComponentFrameworkInitializationError, (sbyte)exitCode);
        }

        [Fact]
        public void UnknownSwitchIsReportedWithTheHelpAndTheInvalidArgumentsCode()
        {
            var (exitCode, output) = Run("projectFolderRootPath=projects", "/X");

            Assert.Contains("Unhandled argument: /X", output);
            Assert.Contains("projectFolderRootPath", output);
            Assert.Equal((int)ReturnCode.FatalErrorInvalidRunnerArguments, (sbyte)exitCode);
        }

        private static string FindBin()
        {
            // The program runs from the repository's bin/, as its users start it.
            var directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (directory != null && !File.Exists(Path.Combine(directory.FullName, "bin", "BelneVel.InspectionPlanRunner.exe")))
            {
                directory = directory.Parent;
            }

            return Path.Combine(directory?.FullName ?? ".", "bin");
        }

        private (int, string) Run(params string[] arguments)
        {
            var startInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "BelneVel.InspectionPlanRunner.exe") + "\" " + string.Join(" ", arguments))
            {
                WorkingDirectory = this.folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var process = Process.Start(startInfo))
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(120000), "The runner did not end.");
                return (process.ExitCode, output + error.Result);
            }
        }

        private void CreateProject(string name, string program)
        {
            var store = new Store();
            store.Solution.New(Path.Combine(this.folder, "projects", name + ".wvs"));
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
            var function = new InspectionFunction(Guid.Parse("62383F98-FE1A-446A-A685-D56F9E53C06C"), "InspectProjectFiles", "Searches project files", new Version(1, 1, 0), new Version(1, 0), SeverityType.Error);
            var plan = new InspectionPlan(Guid.NewGuid(), fileName, "Outputs");
            plan.InspectionSteps.Add(new InspectionStep(function, new MappedParameterFactory()));
            new ConfigurationDataAccess(new FileSystemAccess(), new Logger())
                .SaveInspectionPlan(InspectionPlanProvider.CreateInspectionPlanConfiguration(plan), Path.Combine(this.folder, fileName));
        }
    }
}
