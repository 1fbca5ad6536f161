using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Landalia.Projector.Model;
using Xunit;

namespace Projector.Tests
{
    /// <summary>
    /// Projector.exe started as a process: the commands that do not go through the application core (which Mono cannot
    /// load) and the command line handling of the console toolkit.
    /// </summary>
    public class ProjectorProgramTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ProjectorProgramTests" + Guid.NewGuid().ToString("N"));

        public ProjectorProgramTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// CreateSample without an index writes all six sample cell models as JSON; they read back as cells.
        /// </summary>
        [Fact]
        public void CreateSampleWritesTheSampleCellModels()
        {
            string output = Path.Combine(this.folder, "Samples");
            Assert.Equal(0, Run($"CreateSample \"Output={output}\"", out _));

            Assert.Equal(
                new[] { "KRCCompact.json", "RoboTeam.json", "RobotFollowingDkp.json", "RobotOnLinearUnit.json", "SingeController.json", "TwoDifferentControllers.json" },
                Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            var team = Cell.Parser.ParseJson(File.ReadAllText(Path.Combine(output, "RoboTeam.json")));
            Assert.Equal(4, team.Controllers.Count);
            Assert.Equal("A-Team", team.RoboTeams.Single().Name);
            Assert.Equal(SupplyVoltage._400V, team.Controllers[0].SupplyVoltage);
        }

        /// <summary>
        /// CreateSample as proto over an existing, longer file of that name leaves only the new message in it.
        /// </summary>
        [Fact]
        public void CreateSampleAsProtoReplacesALongerFile()
        {
            string file = Path.Combine(this.folder, "RoboTeam.proto");
            File.WriteAllBytes(file, new byte[100000]);

            Assert.Equal(0, Run($"CreateSample \"Output={this.folder}\" SampleIndex=6 OutputType=Proto", out _));

            var team = Cell.Parser.ParseFrom(File.ReadAllBytes(file));
            Assert.Equal(4, team.Controllers.Count);
            Assert.Equal("A-Team", team.RoboTeams.Single().Name);
        }

        /// <summary>
        /// An argument that is no command goes to the default command (CreateProject), which takes no such argument:
        /// the program logs it, writes the help of its commands and ends with InvalidCommandLineParameters.
        /// </summary>
        [Fact]
        public void UnknownCommandPrintsTheHelp()
        {
            int exitCode = Run("Fly", out string output);

            Assert.Contains("ERROR: Unknown command line argument 'Fly' at position 1.", output);
            Assert.Contains("Commands:", output);
            Assert.Contains("CreateSample (cs)", output);
            Assert.Contains("ExportCatalog (ec)", output);
            Assert.Equal(255, exitCode);
        }

        /// <summary>
        /// CleanEnvironment -Export writes the default cleaning rules beside the program, where a later run reads them.
        /// </summary>
        [Fact]
        public void CleanEnvironmentExportsTheDefaultRules()
        {
            string rules = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CleaningRules.xml");
            try
            {
                Assert.Equal(0, Run("CleanEnvironment -Export", out _));
                var ruleSets = System.Xml.Linq.XDocument.Load(rules).Descendants("RuleSet").Select(r => (string)r.Attribute("Name"));
                Assert.Equal(new[] { "Log files", "Catalogs", "Temporary files" }, ruleSets);
            }
            finally
            {
                File.Delete(rules);
            }
        }

        private int Run(string arguments, out string output)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Projector.exe");
            var startInfo = new ProcessStartInfo("mono", $"\"{exe}\" {arguments}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = this.folder,
            };
            using (var process = Process.Start(startInfo))
            {
                output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                return process.ExitCode;
            }
        }
    }
}
