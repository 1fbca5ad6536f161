/*
 * Builds old-format projects by setting the store's archive type before the file is created. The
 * tests then pass those projects through the transformer process, its repair action, the metadata
 * reader and the in-process extractor. Every test gets its own temporary folder, and
 * BuildOldProject writes a two-controller cell into it. The other helpers start the transformer,
 * damage a database index on disk, and reopen a zip project to check both controllers.
 */
using System;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Extensions;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.FileInfoProvider;
using BelneVel.PriviVik.Components;
using BelneVel.ProjectExtractor.Contracts;
using BelneVel.ProjectExtractor.Implementation;
using BelneVel.CoreUtil.IO;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace AtomsServices.Tests
{
	/// <summary>
	/// Old-format projects (the object store's SqlCeArchive, a SQL Server Compact database; here the SQLite stand-in):
	/// ProjectTransformer.exe turns them into zip projects and repairs them, PriviVik shows their metadata, the project
	/// extractor writes their controllers' files.
	/// </summary>
	public class SqlCeProjectTests : IDisposable
	{
		/// <summary>
		/// An assembly-qualified type name. A store configured with it writes the database format
		/// instead of zip, as the signature check in BuildOldProject confirms.
		/// </summary>
		private const string SqlCeArchiveType = "Syritia.Internal.Archive.SqlCeArchive, Syritia.ObjectStoreImpl";

		private readonly string folder = Path.Combine(Path.GetTempPath(), "SqlCeProjectTests" + Guid.NewGuid().ToString("N"));

		public SqlCeProjectTests()
		{
			Directory.CreateDirectory(this.folder);
		}

		public void Dispose()
		{
			Directory.Delete(this.folder, true);
		}

		[Fact]
		public void OldProjectIsTransformedIntoAZipProjectWithBothControllers()
		{
			var project = this.BuildOldProject("Cell");
			var target = Path.Combine(this.folder, "zip", "Cell.wvs");
			Directory.CreateDirectory(Path.GetDirectoryName(target));

			// RunTransformer returns the exit code already sign-adjusted; 0 is full success.
			var run = RunTransformer($"\"Source={project}\" \"Destination={target}\" Action=Transform");

			Assert.Equal(0, run.Item1);
			AssertZipProjectHasBothControllers(target);
		}

		[Fact]
		public void FolderOfOldProjectsIsTransformedAndAFileThatIsNoDatabaseIsReported()
		{
			this.BuildOldProject(Path.Combine("old", "Cell1"));
			this.BuildOldProject(Path.Combine("old", "Cell2"));
			// A text file with the project extension sits beside two real databases, so one of the
			// three conversions fails.
			var broken = Path.Combine(this.folder, "old", "Broken.wvs");
			File.WriteAllText(broken, "This file holds no project database.");
			var target = Path.Combine(this.folder, "zip");

			var run = RunTransformer($"\"Source={Path.Combine(this.folder, "old")}\" \"Destination={target}\" Action=Transform");

			Assert.Equal(1, run.Item1); // PartiallySuccess: one of three files failed
			Assert.Contains("The file is not a valid database file or it is corrupted. [ Database name = " + broken, run.Item2);
			AssertZipProjectHasBothControllers(Path.Combine(target, "Cell1.wvs"));
			AssertZipProjectHasBothControllers(Path.Combine(target, "Cell2.wvs"));
			// The failed file leaves no output in the destination folder.
			Assert.False(File.Exists(Path.Combine(target, "Broken.wvs")));
		}

		/// <summary>
		/// A damaged index makes the database unopenable; the repair action rebuilds it from its rows, after which it
		/// opens with both controllers again.
		/// </summary>
		[Fact]
		public void RepairActionRebuildsADamagedDatabase()
		{
			var project = this.BuildOldProject("Cell");
			DamageIndex(project);
			// Opening the database directly proves the damage took effect before the repair runs.
			Assert.Throws<SqlCeException>(() => new SqlCeConnection("Data Source=" + project).Open());

			var run = RunTransformer($"\"Source={project}\" \"Destination={Path.Combine(this.folder, "Repaired.wvs")}\" Action=Repair");

			Assert.Equal(0, run.Item1);
			Assert.DoesNotContain("cannot be repaired", run.Item2);
			// The project is then reopened from its source path with the old archive type, so the
			// check is on the file the repair was given.
			Assert.Contains("Nothing to do.", run.Item2);
			var store = new Store();
			store.Configuration.ArchiveType = SqlCeArchiveType;
			store.Solution.Open(project);
			Assert.Equal(new[] { "KRC1", "KRC2" }, new BelneVel.AtomsServices.AtomsServicesComponent(store).TheCell.DeviceControllers.Select(c => c.Name).OrderBy(n => n));
		}

		/// <summary>
		/// PriviVik's project info provider (076's WvsInformationProvider with 037's ObjectStoreProvider) reads an old
		/// project's metadata and controllers from the store the provider opens; the clipboard text after it goes
		/// through a WPF value converter, which Mono cannot load, so the test reads what the provider reads.
		/// </summary>
		[Fact]
		public void PriviVikOpensAnOldProjectAndReadsItsMetadata()
		{
			var project = this.BuildOldProject("Cell");
			var metadataStore = new Store();
			// The metadata is written through a separate store before the provider opens the
			// project, so the description read back comes from the file.
			metadataStore.Configuration.ArchiveType = SqlCeArchiveType;
			var metadata = metadataStore.Solution.GetMetadata(project);
			metadata.Description = "Welding cell, line 4";
			metadata.Save();

			// Disposing the provider's store at the end of the block closes the project before
			// Dispose deletes the folder.
			using (var store = ObjectStoreProvider.GetObjectStore(new FileInfo(project)))
			{
				var information = SolutionInfoServiceAccess.GetSolutionInfo(store);

				Assert.Equal(project, store.Solution.ConnectionString);
				Assert.Equal("Welding cell, line 4", information.Description);
				Assert.Equal(2, new BelneVel.AtomsServices.AtomsServicesComponent(store).TheCell.DeviceControllers.Count);
			}
		}

		[Fact]
		public void ExtractorWritesEachControllersFilesOfAnOldProject()
		{
			var project = this.BuildOldProject("Cell");
			var target = Path.Combine(this.folder, "out");
			Directory.CreateDirectory(target);
			var store = new Store();
			store.Configuration.ArchiveType = SqlCeArchiveType;
			using (var logger = new ProjectExtractorLogger(Path.Combine(this.folder, "extract.log")))
			{
				var extractor = new Extractor(store, new FileSystemAccess(), new BelneVel.AtomsServices.AtomsServicesComponent(store), logger);

				Assert.Equal(ReturnCode.Success, extractor.ExtractProject(new ProjectExtractorArguments { SourceProjectPath = project, TargetDirectory = target }));
			}

			// With two controllers, each controller's files land below the cell folder in a folder
			// named after its display name, 'Robot 1' or 'Robot 2'.
			Assert.Equal("DEF Main1()\nEND", File.ReadAllText(Path.Combine(target, "Cell", "Robot 1", "KRC", "R1", "Program", "Main.src")));
			Assert.Equal("DEF Main2()\nEND", File.ReadAllText(Path.Combine(target, "Cell", "Robot 2", "KRC", "R1", "Program", "Main.src")));
		}

		/// <summary>
		/// Runs the transformer under Mono and returns its exit code and standard output. Exit
		/// statuses arrive as 0 to 255, so values above 127 are shifted back into the signed range:
		/// 255 becomes -1 and 254 becomes -2, while 0 and 1 stay as they are.
		/// </summary>
		private static Tuple<int, string> RunTransformer(string arguments)
		{
			var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProjectTransformer.exe");
			var startInfo = new ProcessStartInfo("mono", $"\"{exe}\" {arguments}")
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
			};
			using (var process = Process.Start(startInfo))
			{
				var output = process.StandardOutput.ReadToEnd();
				Assert.True(process.WaitForExit(120000));
				return Tuple.Create(process.ExitCode > 127 ? process.ExitCode - 256 : process.ExitCode, output);
			}
		}

		/// <summary>
		/// Opens a project with the default (zip) archive type, checks that both controllers came
		/// through and that the solution is open, then disposes the store so the folder can be
		/// deleted.
		/// </summary>
		private static void AssertZipProjectHasBothControllers(string fileName)
		{
			var store = new Store();
			store.Solution.Open(fileName);
			var controllers = new BelneVel.AtomsServices.AtomsServicesComponent(store).TheCell.DeviceControllers;
			Assert.Equal(new[] { "KRC1", "KRC2" }, controllers.Select(c => c.Name).OrderBy(n => n));
			Assert.True(store.Solution.IsOpen);
			((IDisposable)store).Dispose();
		}

		/// <summary>Writes garbage over the page of the primary key index of FileObjects.</summary>
		private static void DamageIndex(string project)
		{
			int page;
			int pageSize;
			using (var connection = new SqlCeConnection("Data Source=" + project))
			{
				connection.Open();
				// rootpage is the page number of the first FileObjects index row the schema query
				// returns. The page size is read separately because the byte offset depends on it.
				page = ReadNumber(connection, "SELECT rootpage FROM sqlite_master WHERE type = 'index' AND tbl_name = @table", "FileObjects");
				pageSize = ReadNumber(connection, "PRAGMA page_size", null);
			}

			// The connection is already closed when the file is reopened for writing, so nothing
			// else holds it open.
			using (var stream = new FileStream(project, FileMode.Open, FileAccess.Write))
			{
				// SQLite counts pages from 1, so page p starts at (p - 1) * pageSize; with page 3
				// and 4096-byte pages, the write starts at byte 8192. The cast makes the product a
				// long.
				stream.Position = (long)(page - 1) * pageSize;
				stream.Write(Enumerable.Repeat((byte)0xA5, pageSize).ToArray(), 0, pageSize);
			}
		}

		private static int ReadNumber(SqlCeConnection connection, string sql, string table)
		{
			using (var command = new SqlCeCommand(sql, connection))
			{
				if (table != null)
				{
					command.Parameters.AddWithValue("@table", table);
				}

				var reader = command.ExecuteReader();
				try
				{
					Assert.True(reader.Read());
					return reader.GetInt32(0);
				}
				finally
				{
					reader.Close();
				}
			}
		}

		/// <summary>An old-format project with the controllers KRC1 and KRC2, each holding one program file.</summary>
		private string BuildOldProject(string name)
		{
			// The name may contain a subfolder, such as old\Cell1, so that folder is created
			// first.
			var fileName = Path.Combine(this.folder, name + ".wvs");
			Directory.CreateDirectory(Path.GetDirectoryName(fileName));
			var store = new Store();
			store.Configuration.ArchiveType = SqlCeArchiveType;
			store.Solution.New(fileName);
			var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
			// Each pass writes a distinct program, Main1 or Main2, so the extraction test can tell
			// which controller's file landed where.
			foreach (var number in new[] { 1, 2 })
			{
				var source = Path.Combine(this.folder, "Main" + number + ".src");
				File.WriteAllText(source, "DEF Main" + number + "()\nEND");
				var controller = store.CreateDomainObject<IDeviceController>("KRC" + number);
				controller.DisplayName = "Robot " + number;
				cell.DeviceControllers.Add(controller);
				CommandProvider.GetInstance(store).GetCommand<IAddExternalFileCommand>()
					.Execute(controller, new ExternalFileManifest("File", "Copy", @"KRC:\R1\Program\Main.src", null, null, null), source, @"KRC\R1\Program\Main.src");
			}

			// Saving writes the file, and disposing releases it before any other process or store
			// opens it.
			store.Solution.Save();
			((IDisposable)store).Dispose();
			// The first four bytes, read as a little-endian int, must not equal the zip local file
			// header signature, which shows the file was written in the database format.
			Assert.NotEqual(0x04034b50, BitConverter.ToInt32(File.ReadAllBytes(fileName), 0)); // no zip
			return fileName;
		}
	}
}
