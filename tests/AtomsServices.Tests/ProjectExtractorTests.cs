/*
 * Runs the project extractor in two ways. One test starts it as a Mono process whose registry and
 * home point into a temporary folder, and checks that missing strong name keys are written and the
 * program restarts itself. The other calls the Extractor class in-process on a one-controller
 * project made by BuildProject. Each test instance gets a fresh folder from the constructor, and
 * Dispose deletes it along with everything the runs wrote.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Extensions;
using BelneVel.AtomsServices.Commands;
using BelneVel.CoreUtil.IO;
using BelneVel.ProjectExtractor.Contracts;
using BelneVel.ProjectExtractor.Implementation;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace AtomsServices.Tests
{
	/// <summary>
	/// ProjectExtractor.exe: its prerequisites (strong name keys in Mono's registry, here a temporary one) and the
	/// extraction of a project's controller files.
	/// </summary>
	public class ProjectExtractorTests : IDisposable
	{
		/// <summary>
		/// A dashless GUID gives each test instance its own folder; xUnit builds a new instance for
		/// every test, so runs do not share files.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "ProjectExtractorTests" + Guid.NewGuid().ToString("N"));

		public ProjectExtractorTests()
		{
			Directory.CreateDirectory(this.folder);
		}

		public void Dispose()
		{
			Directory.Delete(this.folder, true);
		}

		/// <summary>
		/// Without the keys the program, elevated (root), writes them and restarts itself with the same arguments;
		/// the restarted run finds its prerequisites fulfilled.
		/// </summary>
		[Fact]
		public void MissingStrongNameKeysAreInstalledAndTheProgramRestarts()
		{
			var registry = Path.Combine(this.folder, "registry");
			var logDir = Path.Combine(this.folder, "log");
			var project = this.BuildProject();
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProjectExtractor.exe");
			var startInfo = new ProcessStartInfo("mono", $"\"{exe}\" \"sourceProject={project}\" \"targetDir={Path.Combine(this.folder, "out")}\" \"logDir={logDir}\"")
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
			};
			// MONO_REGISTRY_PATH sends Mono's registry writes into the temporary folder, and HOME
			// moves with it, so the run keeps to the test folder.
			startInfo.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
			startInfo.EnvironmentVariables["HOME"] = this.folder;

			using (var process = Process.Start(startInfo))
			{
				// Standard output is drained before waiting; otherwise a full pipe buffer could
				// block the child until WaitForExit gives up after two minutes.
				process.StandardOutput.ReadToEnd();
				Assert.True(process.WaitForExit(120000));
				// The first run ends with the restart code after writing the keys. The restarted
				// run writes to the same log later, which is why the log is polled below instead
				// of read once.
				Assert.Equal((int)ReturnCode.RestartApplication, process.ExitCode);
			}

			// The registry is stored as a folder tree, and each key token becomes a subfolder
			// named with a wildcard part, a comma and the token.
			var verification = Path.Combine(registry, "LocalMachine", "software", "wow6432node", "microsoft", "strongname", "verification");
			Assert.True(Directory.Exists(Path.Combine(verification, "*,3d67ed1f87d44c89")));
			Assert.True(Directory.Exists(Path.Combine(verification, "*,55558f70c9068f5b")));
			// Waiting for two runs means waiting for two 'Return code = ' lines: the first run's
			// restart line and the restarted run's result.
			string log = WaitForLog(logDir, 2);
			// Cutting the log at the restart line separates the first run's messages from the
			// restarted run's, so each assertion checks the right run.
			int restart = log.IndexOf("Return code = 1 (Application will be restarted)", StringComparison.Ordinal);
			Assert.Contains("The strong name validation registry keys were applied successfully.", log.Substring(0, restart));
			string restarted = log.Substring(restart);
			Assert.Contains("Starting ProjectExtractor with arguments: sourceProject=" + project, restarted);
			Assert.DoesNotContain("The prerequisites are not fulfilled.", restarted);
		}

		/// <summary>
		/// The extractor opens a copy of the project and writes each controller's files into targetDir/&lt;project&gt;.
		/// </summary>
		[Fact]
		public void ControllerFilesAreExtractedIntoTheProjectDirectory()
		{
			var project = this.BuildProject();
			var target = Path.Combine(this.folder, "out");
			Directory.CreateDirectory(target);
			var store = new Store();
			using (var logger = new ProjectExtractorLogger(Path.Combine(this.folder, "extract.log")))
			{
				// The extractor gets the test's store both directly and through the services
				// component built on it.
				var extractor = new Extractor(store, new FileSystemAccess(), new BelneVel.AtomsServices.AtomsServicesComponent(store), logger);

				var result = extractor.ExtractProject(new ProjectExtractorArguments { SourceProjectPath = project, TargetDirectory = target });

				Assert.Equal(ReturnCode.Success, result);
			}

			// With a single controller, the expected path has no controller folder:
			// target/Cell/KRC/R1/Program/Main.src follows the relative path given when the file
			// was added.
			Assert.Equal("DEF Main()\nEND", File.ReadAllText(Path.Combine(target, "Cell", "KRC", "R1", "Program", "Main.src")));
			Assert.Contains("1 files extracted", File.ReadAllText(Path.Combine(this.folder, "extract.log")));
		}

		/// <summary>
		/// Polls the first file in logDir every 200 ms for up to two minutes. Split gives one piece
		/// more than there are markers, so runs = 2 needs three pieces, meaning both runs have
		/// finished. On timeout it returns the last text read, and the caller's assertions then
		/// report the failure.
		/// </summary>
		private static string WaitForLog(string logDir, int runs)
		{
			var deadline = DateTime.Now.AddMinutes(2);
			string log = string.Empty;
			while (DateTime.Now < deadline)
			{
				var file = Directory.GetFiles(logDir).FirstOrDefault();
				log = file == null ? string.Empty : File.ReadAllText(file);
				if (log.Split(new[] { "Return code = " }, StringSplitOptions.None).Length > runs)
				{
					return log;
				}

				Thread.Sleep(200);
			}

			return log;
		}

		/// <summary>
		/// Creates a saved project with one cell and one controller, KRC1, that holds Main.src
		/// under KRC\R1\Program, and returns the project file path. The store is disposed so the
		/// file is released before the extractor or the process opens it.
		/// </summary>
		private string BuildProject()
		{
			var source = Path.Combine(this.folder, "Main.src");
			File.WriteAllText(source, "DEF Main()\nEND");
			var fileName = Path.Combine(this.folder, "Cell.wvs");
			var store = new Store();
			store.Solution.New(fileName);
			var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
			var controller = store.CreateDomainObject<IDeviceController>("KRC1");
			cell.DeviceControllers.Add(controller);
			CommandProvider.GetInstance(store).GetCommand<IAddExternalFileCommand>()
				.Execute(controller, new ExternalFileManifest("File", "Copy", @"KRC:\R1\Program\Main.src", null, null, null), source, @"KRC\R1\Program\Main.src");
			store.Solution.Save();
			((IDisposable)store).Dispose();
			return fileName;
		}
	}
}
