/*
 * Tests for adding controller external files through IAddExternalFileCommand, and for
 * SolutionCleaner removing duplicate entries. Each test builds its own Store with a new solution
 * file in the test folder, a cell, and a controller attached to that cell. Commands come from
 * CommandProvider.GetInstance(store), and file content is checked by reading the entry's archive
 * file back through the store. The assembly attribute runs test classes one after another because
 * the command provider and component framework keep static state.
 */
using System;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Extensions;
using BelneVel.AtomsServices.Commands;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

// The test classes share static stores (command provider, component framework): they run one after the other.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace AtomsServices.Tests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so every test gets its own folder; the constructor
	/// creates it and Dispose removes it with all its contents.
	/// </summary>
	public class ExternalFileCommandTests : IDisposable
	{
		/// <summary>
		/// The GUID in N format (32 hex digits, no hyphens) keeps concurrent or leftover runs from
		/// sharing a folder.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "ExternalFileCommandTests" + Guid.NewGuid().ToString("N"));

		public ExternalFileCommandTests()
		{
			Directory.CreateDirectory(this.folder);
		}

		public void Dispose()
		{
			Directory.Delete(this.folder, true);
		}

		[Fact]
		public void AddExternalFileCopiesDiskFileIntoControllerFiles()
		{
			var source = Path.Combine(this.folder, "Main.src");
			File.WriteAllText(source, "DEF Main()\nEND");
			var store = new Store();
			store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
			var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
			var controller = store.CreateDomainObject<IDeviceController>("KRC1");
			cell.DeviceControllers.Add(controller);

			var command = CommandProvider.GetInstance(store).GetCommand<IAddExternalFileCommand>();
			// The manifest target uses the KRC: drive form, while the last argument is the archive
			// path without the colon; the content is read from the disk path passed as the third
			// argument.
			command.Execute(controller, new ExternalFileManifest("File", "Copy", @"KRC:\R1\Program\Main.src", null, null, null), source, @"KRC\R1\Program\Main.src");

			var added = controller.ExternalFiles.Single();
			// CreatedFile must be the very object now listed on the controller.
			Assert.Same(added, command.CreatedFile);
			using (var reader = new StreamReader(added.GetArchiveFile(store).OpenRead()))
			{
				Assert.Equal("DEF Main()\nEND", reader.ReadToEnd());
			}
		}

		[Fact]
		public void AddingTheSameArchivePathAgainReusesTheEntryWithTheNewContent()
		{
			var source = Path.Combine(this.folder, "Main.src");
			var store = new Store();
			store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
			var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
			var controller = store.CreateDomainObject<IDeviceController>("KRC1");
			cell.DeviceControllers.Add(controller);
			var manifest = new ExternalFileManifest("File", "Copy", @"KRC:\R1\Program\Main.src", null, null, null);
			var provider = CommandProvider.GetInstance(store);

			File.WriteAllText(source, "first");
			provider.GetCommand<IAddExternalFileCommand>().Execute(controller, manifest, source, @"KRC\R1\Program\Main.src");
			File.WriteAllText(source, "second");
			// A fresh command is fetched for the second run, so its CreatedFile can only refer to
			// this call.
			var again = provider.GetCommand<IAddExternalFileCommand>();
			// The test relies on this flag because the same archive path is added again and must
			// end as one entry holding "second".
			again.OverwriteExisting = true;
			again.Execute(controller, manifest, source, @"KRC\R1\Program\Main.src");

			var added = controller.ExternalFiles.Single();
			Assert.Same(added, again.CreatedFile);
			using (var reader = new StreamReader(added.GetArchiveFile(store).OpenRead()))
			{
				Assert.Equal("second", reader.ReadToEnd());
			}
		}

		[Fact]
		public void MovingAFileOfTheSameStoreKeepsItsContent()
		{
			var source = Path.Combine(this.folder, "Main.src");
			File.WriteAllText(source, "DEF Main()\nEND");
			var store = new Store();
			store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
			var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
			var controller = store.CreateDomainObject<IDeviceController>("KRC1");
			cell.DeviceControllers.Add(controller);
			var manifest = new ExternalFileManifest("File", "Copy", @"KRC:\R1\Program\Main.src", null, null, null);
			var provider = CommandProvider.GetInstance(store);
			provider.GetCommand<IAddExternalFileCommand>().Execute(controller, manifest, source, @"KRC\R1\Program\Main.src");

			// This overload takes the controller's existing entry instead of a disk path and gives
			// it a new archive path; the Single() below requires that no second entry remains.
			provider.GetCommand<IAddExternalFileCommand>().Execute(controller, manifest, controller.ExternalFiles.Single(), @"KRC\R1\Moved\Main.src");

			var moved = controller.ExternalFiles.Single();
			using (var reader = new StreamReader(moved.GetArchiveFile(store).OpenRead()))
			{
				Assert.Equal("DEF Main()\nEND", reader.ReadToEnd());
			}
		}

		/// <summary>The duplicate entries of every archive path on a controller are cleaned up, not only those of the first path.</summary>
		[Fact]
		public void SolutionCleanerRemovesTheDuplicatesOfEveryArchivePath()
		{
			var store = new Store();
			store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
			var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
			var controller = store.CreateDomainObject<IDeviceController>("KRC1");
			cell.DeviceControllers.Add(controller);
			// Two entries per path, A twice then B twice, so a cleaner that stopped after the
			// first path would leave both B entries.
			foreach (var path in new[] { @"KRC\R1\Program\A.src", @"KRC\R1\Program\A.src", @"KRC\R1\Program\B.src", @"KRC\R1\Program\B.src" })
			{
				var file = store.CreateDomainObject<IExternalFile>("File");
				file.ArchiveFolderPath = path;
				file.Manifest = new ExternalFileManifest("File", "Copy", @"KRC:\R1\Program\", null, null, null);
				controller.ExternalFiles.Add(file);
			}

			// The cleaner is given the cell and reaches the controller through its
			// DeviceControllers.
			new BelneVel.AtomsServices.SolutionCleaner().RemoveMultipleExternalFiles(cell);

			// Order is asserted too: one entry per path survives, with A before B.
			Assert.Equal(new[] { @"KRC\R1\Program\A.src", @"KRC\R1\Program\B.src" }, controller.ExternalFiles.Select(file => file.ArchiveFolderPath));
		}
	}
}
