/*
 * Tests the catalog generator as a Mono process, which must stop at the domain check, and
 * otherwise by calling its classes directly with a configuration parsed by its command-line
 * helper. The product information tests write the two kinematic description files beside the
 * generator assembly and remove them afterwards. The update tests build a release tree and an
 * empty catalog in the per-test folder, run the update logic, and reopen the catalog to read the
 * packed default files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BelneVel.CatalogGeneratorConsole;
using BelneVel.CatalogGeneratorConsole.Configuration;
using BelneVel.CatalogGeneratorConsole.Implementation;
using BelneVel.CatalogGeneratorConsole.Interfaces;
using BelneVel.Common.Configuration;
using BelneVel.CoreUtil.CommandLineArguments;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.MadaConfiguration.CatalogGeneration;
using Syritia.ObjectStore;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace CatalogGenerator.Tests
{
    /// <summary>
    /// The catalog generator: its start as a process (the domain check refuses here), and the catalog jobs behind the
    /// check through their own classes, with the configuration parsed from a command line as the program does.
    /// </summary>
    public class CatalogGeneratorTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance; the constructor creates it and Dispose removes it with
        /// everything written into it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "CatalogGeneratorTests" + Guid.NewGuid().ToString("N"));

        public CatalogGeneratorTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The Active Directory domain check stays in force: outside a valid domain the program logs "Permission denied"
        /// and ends with -1 before it reads its arguments.
        /// </summary>
        [Fact]
        public void ProgramRefusesOutsideTheDomain()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CatalogGeneratorConsole.exe");
            // The arguments form a complete create command, so the refusal cannot come from
            // argument checking.
            var startInfo = new ProcessStartInfo("mono", $"\"{exe}\" -Create \"CatalogPath={Path.Combine(this.folder, "Robots.afc")}\" CatalogVersion=1.0 KrcVersion=8.7")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = this.folder,
            };
            using (var process = Process.Start(startInfo))
            {
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                Assert.Contains("Permission denied", output);
                // Exit statuses are 8-bit on Unix, so the program's -1 appears here as 255.
                Assert.Equal(255, process.ExitCode);
            }

            Assert.False(File.Exists(Path.Combine(this.folder, "Robots.afc")));
        }

        /// <summary>
        /// A create command without the catalog path fails the parameter check with the command line exception.
        /// </summary>
        [Fact]
        public void MissingCatalogPathIsACommandLineError()
        {
            // The version arguments are present but CatalogPath is left out, and parsing throws
            // with the generic message shown below.
            var exception = Assert.Throws<CommandLineArgumentException>(() => Parse("-Create", "CatalogVersion=1.0", "KrcVersion=8.7"));
            Assert.Equal("Invalid command line arguments.", exception.Message);
        }

        /// <summary>
        /// The robot and external kinematic descriptions beside the program (KRC4_robots.xml, KRC4_extkin.xml) are read
        /// through the component's product information provider: a machine's trafo name finds its material name,
        /// article number, payload, reach, folder and additional components.
        /// </summary>
        [Fact]
        public void ProductInformationReadsTheRobotAndExternalKinematicDescriptions()
        {
            // The descriptions are written into the folder of the generator assembly. That folder
            // is outside the per-test folder, so the finally block deletes them.
            string directory = Path.GetDirectoryName(typeof(CreateNewCatalogLogic).Assembly.Location);
            string robots = Path.Combine(directory, "KRC4_robots.xml");
            string extKins = Path.Combine(directory, "KRC4_extkin.xml");
            File.WriteAllText(robots,
                "<RobotList><Robot><TrafoName>KR16_2</TrafoName><MaterialName>KR 16-2</MaterialName><ArticleNumber>0000123</ArticleNumber><Folder>Low Payload</Folder>"
                + "<Payload>16</Payload><Reach>1610</Reach><AdditionalComponents><AdditionalComponent>RDC</AdditionalComponent></AdditionalComponents></Robot></RobotList>");
            File.WriteAllText(extKins, "<ExternalKinematicList><ExternalKinematic><TrafoName>DKP400</TrafoName><MaterialName>DKP-400</MaterialName></ExternalKinematic></ExternalKinematicList>");
            try
            {
                // A fresh component supplies the provider, which reads the files just written.
                var provider = (IProductInformationProvider)new CatalogGeneratorComponent().GetService(typeof(IProductInformationProvider));

                // The key differs in case from KR16_2 in the file and still matches, so trafo
                // names are compared without regard to case.
                var robot = provider.GetKinematicInformation("kr16_2");
                Assert.Equal("KR 16-2", robot.MaterialName);
                Assert.Equal("0000123", robot.ArticleNumber);
                Assert.Equal("Low Payload", robot.Folder);
                Assert.Equal(16, robot.Payload);
                // The Reach element comes back as Range.
                Assert.Equal(1610, robot.Range);
                Assert.Equal(new[] { "RDC" }, robot.AdditionalComponents);
                // External kinematics are found through the same lookup as robots.
                Assert.Equal("DKP-400", provider.GetKinematicInformation("DKP400").MaterialName);
                // A trafo name that is in neither file gives null rather than an exception.
                Assert.Null(provider.GetKinematicInformation("KR30_3"));
            }
            finally
            {
                File.Delete(robots);
                File.Delete(extKins);
            }
        }

        /// <summary>
        /// -Update of a controller catalog collects the default files of each release (only the files changed since the
        /// release before), packs them per version into the repository's archive, backs the catalog up and stores the
        /// archive in the catalog's file archive.
        /// </summary>
        [Fact]
        public void UpdateAddsTheChangedDefaultFilesOfEachReleaseToTheCatalog()
        {
            // One SourceDirectory holds the releases as v<version>\<build>. The configuration
            // names the Config folder recursively and the single file machine.dat as the default
            // files.
            string source = Path.Combine(this.folder, "Source");
            WriteFile(Path.Combine(source, "ControllerGenerator.xml"),
                "<Configuration><DefaultFiles><FileRepository Name=\"KRC\" Archive=\"KRCDefaultFiles.zip\"><SourceDirectory Path=\"" + Path.Combine(source, "Releases")
                + "\" /></FileRepository><Directories><Directory Path=\"Config\" Recursive=\"true\" /></Directories><Files><File Path=\"machine.dat\" /></Files></DefaultFiles></Configuration>");
            WriteFile(Path.Combine(source, "Releases", "v8.5.0", "10", "machine.dat"), "A");
            WriteFile(Path.Combine(source, "Releases", "v8.5.0", "10", "Config", "io.xml"), "B");
            // machine.dat is the same in both releases while io.xml changes from B to C, so in
            // 8.6.0 only io.xml counts as changed.
            WriteFile(Path.Combine(source, "Releases", "v8.6.0", "20", "machine.dat"), "A");
            WriteFile(Path.Combine(source, "Releases", "v8.6.0", "20", "Config", "io.xml"), "C");
            // An empty catalog is created, saved and closed, so the update logic opens it from
            // disk like any existing catalog.
            string catalogPath = Path.Combine(this.folder, "Controllers.afc");
            var store = new Store();
            store.Solution.NewCatalog(catalogPath);
            store.Solution.Save();
            store.Solution.Close();

            // CatalogPath and ExistingCatalogPath name the same file, so the result is read back
            // from that path. MadaRootPath is the folder that holds ControllerGenerator.xml.
            var configuration = Parse("-Update", "CatalogPath=" + catalogPath, "ExistingCatalogPath=" + catalogPath, "CatalogVersion=1.0", "KrcVersion=8.7", "FirmwareVersion=8.7", "FirmwareType=Kss", "ControllerGeneration=Krc4", "CatalogType=Controller", "MadaRootPath=" + source);
            using (var logic = new UpdateExistingCatalogLogic(new UpdateCatalogActionFactory(new FileSystemAccess(), store), configuration))
            {
                logic.UpdateExistingCatalog();
            }

            // The backup sits beside the catalog with .bak appended.
            Assert.True(File.Exists(catalogPath + ".bak"));
            var opened = new Store();
            opened.Solution.Open(catalogPath);
            using (var stream = opened.Solution.WorkingCatalog.CustomFileArchive.GetFile("KRCDefaultFiles.zip").OpenRead())
            using (var zip = ZipFile.Read(stream))
            {
                // Entry folders join version and build, so v8.5.0\10 becomes 8.5.0.10. Both files
                // of the first release are present, but only io.xml of the second. Separators are
                // normalized to slashes, and sorting makes the entry order irrelevant.
                Assert.Equal(new[] { "8.5.0.10/Config/io.xml", "8.5.0.10/machine.dat", "8.6.0.20/Config/io.xml" }, zip.EntryFileNames.Select(n => n.Replace('\\', '/')).OrderBy(n => n));
            }
        }

        /// <summary>
        /// -Update with two file repositories packs each repository's archive from its own releases only: the releases
        /// of the first repository do not end up in the second repository's archive.
        /// </summary>
        [Fact]
        public void UpdateArchivesEachFileRepositoryFromItsOwnReleases()
        {
            // Two repositories, each with its own source folder and archive; Directories is empty,
            // so only machine.dat is collected.
            string source = Path.Combine(this.folder, "Source");
            WriteFile(Path.Combine(source, "ControllerGenerator.xml"),
                "<Configuration><DefaultFiles><FileRepository Name=\"KRC\" Archive=\"KRCDefaultFiles.zip\"><SourceDirectory Path=\"" + Path.Combine(source, "KrcReleases")
                + "\" /></FileRepository><FileRepository Name=\"VKRC\" Archive=\"VKRCDefaultFiles.zip\"><SourceDirectory Path=\"" + Path.Combine(source, "VkrcReleases")
                + "\" /></FileRepository><Directories /><Files><File Path=\"machine.dat\" /></Files></DefaultFiles></Configuration>");
            WriteFile(Path.Combine(source, "KrcReleases", "v8.5.0", "10", "machine.dat"), "A");
            WriteFile(Path.Combine(source, "VkrcReleases", "v8.6.0", "20", "machine.dat"), "B");
            string catalogPath = Path.Combine(this.folder, "Controllers.afc");
            var store = new Store();
            store.Solution.NewCatalog(catalogPath);
            store.Solution.Save();
            store.Solution.Close();

            var configuration = Parse("-Update", "CatalogPath=" + catalogPath, "ExistingCatalogPath=" + catalogPath, "CatalogVersion=1.0", "KrcVersion=8.7", "FirmwareVersion=8.7", "FirmwareType=Kss", "ControllerGeneration=Krc4", "CatalogType=Controller", "MadaRootPath=" + source);
            using (var logic = new UpdateExistingCatalogLogic(new UpdateCatalogActionFactory(new FileSystemAccess(), store), configuration))
            {
                logic.UpdateExistingCatalog();
            }

            var opened = new Store();
            opened.Solution.Open(catalogPath);
            using (var stream = opened.Solution.WorkingCatalog.CustomFileArchive.GetFile("VKRCDefaultFiles.zip").OpenRead())
            using (var zip = ZipFile.Read(stream))
            {
                Assert.Equal(new[] { "8.6.0.20/machine.dat" }, zip.EntryFileNames.Select(n => n.Replace('\\', '/')).OrderBy(n => n));
            }
        }

        /// <summary>
        /// An external kinematic description entry without a trafo name is skipped: the other machines are still found.
        /// </summary>
        [Fact]
        public void ProductInformationSkipsAnExternalKinematicWithoutTrafoName()
        {
            string directory = Path.GetDirectoryName(typeof(CreateNewCatalogLogic).Assembly.Location);
            string robots = Path.Combine(directory, "KRC4_robots.xml");
            string extKins = Path.Combine(directory, "KRC4_extkin.xml");
            // The first entry has only a material name, and reading must pass over it instead of
            // failing the whole list.
            File.WriteAllText(robots, "<RobotList><Robot><TrafoName>KR16_2</TrafoName><MaterialName>KR 16-2</MaterialName></Robot></RobotList>");
            File.WriteAllText(extKins,
                "<ExternalKinematicList><ExternalKinematic><MaterialName>Unnamed</MaterialName></ExternalKinematic>"
                + "<ExternalKinematic><TrafoName>DKP400</TrafoName><MaterialName>DKP-400</MaterialName></ExternalKinematic></ExternalKinematicList>");
            try
            {
                var provider = (IProductInformationProvider)new CatalogGeneratorComponent().GetService(typeof(IProductInformationProvider));

                // Both lookups succeed, which shows the unnamed entry stopped neither the robot
                // file nor the entry after it.
                Assert.Equal("KR 16-2", provider.GetKinematicInformation("KR16_2").MaterialName);
                Assert.Equal("DKP-400", provider.GetKinematicInformation("DKP400").MaterialName);
            }
            finally
            {
                File.Delete(robots);
                File.Delete(extKins);
            }
        }

        /// <summary>
        /// Parses the arguments with the command-line helper against the current application
        /// environment and returns the configuration that the logic classes take.
        /// </summary>
        private static CatalogGeneratorConfiguration Parse(params string[] args)
        {
            return ParseCommandLineHelper.ParseCommandLine(args, ApplicationEnvironment.Current);
        }

        /// <summary>
        /// Creates any missing parent folders first, because the release trees are several levels
        /// deep.
        /// </summary>
        private static void WriteFile(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        private sealed class StoreProvider : IServiceProvider
        {
            private readonly IObjectStore store;

            public StoreProvider(IObjectStore store)
            {
                this.store = store;
            }

            public object GetService(Type serviceType)
            {
                return serviceType.IsInstanceOfType(this.store) ? this.store : null;
            }
        }
    }
}
