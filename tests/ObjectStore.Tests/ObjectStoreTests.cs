/*
 * Exercises the object store with the test domain, built on a shared project of one plant holding
 * machines M1 and M2. Each machine has one axis, and M1 has speed 100, axis limit 1.5 and a link
 * to M2. The tests save and reopen that project, rewrite the saved file's version to take the
 * conflict, upgrade and refusal paths, and copy and delete objects while watching change events.
 * They also drive undo and redo, run a command that fails midway, round-trip an archived file, and
 * instantiate an element from a read-only catalog. Each instance owns a temporary folder that is
 * removed on dispose.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace ObjectStore.Tests
{
	public class ObjectStoreTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "ObjectStoreTests" + Guid.NewGuid().ToString("N"));

		public ObjectStoreTests()
		{
			Directory.CreateDirectory(this.folder);
		}

		public void Dispose()
		{
			Directory.Delete(this.folder, true);
		}

		/// <summary>
		/// Every path lands in the per-instance folder, so test files from different instances do
		/// not collide.
		/// </summary>
		private string FileName(string name) => Path.Combine(this.folder, name);

		/// <summary>A project with a plant holding two machines (one axis each), the first linked to the second.</summary>
		private static IPlant BuildProject(IObjectStore store, string fileName)
		{
			// The in-memory tests pass null here and never save.
			store.Solution.New(fileName);
			var plant = (IPlant)store.DomainObjectManager.AddNew(typeof(IPlant), "Plant");
			plant.Identifier = "P-1";
			// Machines get one axis each when they are created, which is why Axes[0] exists
			// without an AddNew.
			var first = plant.Machines.AddNew("M1");
			var second = plant.Machines.AddNew("M2");
			first.Speed = 100;
			first.Axes[0].Limit = 1.5;
			// Partner is an association, so M1 holds a reference to M2 rather than a copy, and the
			// copy and delete tests rely on that link.
			first.Partner = second;
			return plant;
		}

		[Fact]
		public void SavedProjectOpensWithSameObjectsValuesAndLinks()
		{
			var fileName = this.FileName("Plant.wvs");
			var store = new Store();
			BuildProject(store, fileName);
			store.Solution.Save();

			var opened = new Store();
			// A fresh store opens the file, so nothing is shared with the store that wrote it.
			opened.Solution.Open(fileName);

			var plant = opened.DomainObjectManager.GetDomainObject<IPlant>();
			Assert.Equal("P-1", plant.Identifier);
			Assert.Equal(new[] { "M1", "M2" }, plant.Machines.Select(m => m.Name));
			var first = plant.Machines["M1"];
			Assert.Equal(100, first.Speed);
			Assert.Equal(1.5, first.Axes.Single().Limit);
			// Using Same rather than Equal shows the link resolves to the loaded M2 object itself.
			Assert.Same(plant.Machines["M2"], first.Partner);
			Assert.Same(plant, first.Parent);
			// Opening leaves the solution clean, so loading the values is not counted as an edit.
			Assert.False(opened.Solution.IsDirty);
		}

		[Fact]
		public void FileOfAnotherVersionTakesConflictUpgradeAndErrorPaths()
		{
			var fileName = this.FileName("Old.wvs");
			var store = new Store();
			BuildProject(store, fileName);
			store.Solution.Save();
			SetFileVersion(fileName, "5.0.0.0");

			var opened = new Store();
			SolutionVersionConflictEventArgs conflict = null;
			// Setting Cancel in the conflict handler makes Open throw instead of loading, and the
			// exception carries both the file's version and the platform's.
			opened.Solution.SolutionVersionConflict += (s, e) => { conflict = e; e.Cancel = true; };
			var refused = Assert.Throws<SolutionVersionException>(() => opened.Solution.Open(fileName));
			Assert.Equal(new Version(5, 0, 0, 0), refused.SolutionVersion);
			Assert.Equal(conflict.PlatformVersion, refused.PlatformVersion);
			Assert.False(opened.Solution.IsOpen);

			// The configured upgrader opens the old file and writes it in the current version.
			var upgrader = (IUpgrader)Activator.CreateInstance(Type.GetType("Syritia.ObjectStore.DomainObjects.Upgrader, Syritia.ObjectStoreImpl", true));
			// The upgrader is loaded by type name from the implementation assembly and rewrites
			// the file in place. The next store attaches a handler that would cancel any conflict,
			// yet the file opens, which shows the versions now match.
			upgrader.Upgrade(opened, refused.SolutionVersion, fileName, string.Empty);
			var upgraded = new Store();
			upgraded.Solution.SolutionVersionConflict += (s, e) => e.Cancel = true;
			upgraded.Solution.Open(fileName);
			Assert.Equal(100, upgraded.DomainObjectManager.GetDomainObject<IPlant>().Machines["M1"].Speed);

			// A file newer than the platform is refused even when nobody cancels.
			SetFileVersion(fileName, "99.0.0.0");
			// No handler is attached here, yet Open still throws, because a version above the
			// platform's is refused outright.
			Assert.Throws<SolutionVersionException>(() => new Store().Solution.Open(fileName));
		}

		[Fact]
		public void CopyAndDeleteReportChangesAndUnlinkReferences()
		{
			var store = new Store();
			var plant = BuildProject(store, null);
			var first = plant.Machines["M1"];
			var second = plant.Machines["M2"];
			ObjectStoreChangeEventArgs change = null;
			store.ObjectStoreChanged += (s, e) => change = e;

			// Copy into the working project gives a detached copy, and adding it to the plant is
			// what raises the change listing the copy and its axis as created.
			var copy = (IMachine)store.DomainObjectManager.Copy(first, store.DomainObjectManager.WorkingProject);
			plant.Machines.Add(copy);
			Assert.Contains(copy, change.CreatedDomainObjects);
			Assert.Contains(copy.Axes[0], change.CreatedDomainObjects);
			Assert.Equal(1.5, copy.Axes[0].Limit);
			// The axis is composed, so the copy gets its own axis, while the partner is
			// associated, so the copy still points at M2.
			Assert.NotSame(first.Axes[0], copy.Axes[0]);
			Assert.Same(second, copy.Partner);

			// Removing M2 also removes its axis and, through OnSupplierRemoved, clears every
			// partner reference to it, leaving M1 and the copy as two machines.
			second.Remove();
			Assert.Contains(second, change.RemovedDomainObjects);
			Assert.Contains(second.Axes[0], change.RemovedDomainObjects);
			Assert.Null(first.Partner);
			Assert.Null(copy.Partner);
			Assert.Equal(2, plant.Machines.Count);
		}

		[Fact]
		public void UndoAndRedoReportTheTransactionAndTheHistory()
		{
			var store = new Store();
			var plant = BuildProject(store, null);
			// The handlers are attached after BuildProject, so the log holds only the transaction
			// below.
			var domain = store.CurrentTransactionDomain;
			var log = new System.Collections.Generic.List<string>();
			domain.UndoingTransaction += (s, e) => log.Add("undoing " + e.Transaction.Name);
			domain.UndoneTransaction += (s, e) => log.Add("undone " + e.Transaction.Name);
			domain.RedoneTransaction += (s, e) => log.Add("redone " + e.Transaction.Name);
			domain.UndoRedoChanged += (s, e) => log.Add(e.Count + ": " + string.Join("=>", e.GetHistory()));

			domain.StartTransaction("Speed");
			plant.Machines["M1"].Speed = 5;
			domain.CommitTransaction();
			domain.Undo();
			domain.Redo();

			// Commit, undo and redo each raise UndoRedoChanged with the count and joined history:
			// 1 after the commit, 0 with an empty history after undo, and 1 again after redo. Undo
			// also wraps its work in its before and after events.
			Assert.Equal(new[] { "1: Speed", "undoing Speed", "undone Speed", "0: ", "redone Speed", "1: Speed" }, log);
		}

		[Fact]
		public void CommandIsOneUndoableTransaction()
		{
			var store = new Store();
			var plant = BuildProject(store, null);
			var first = plant.Machines["M1"];
			var second = plant.Machines["M2"];
			var raised = 0;
			store.ObjectStoreChanged += (s, e) => raised++;

			// The command removes M2 and then sets M1's speed to 7 in one transaction, so
			// ObjectStoreChanged fires once and a single Undo restores both, including the partner
			// link.
			new DeleteCommand(store, second, first).Execute();
			Assert.Equal(1, raised);
			Assert.Equal(new[] { "M1" }, plant.Machines.Select(m => m.Name));
			Assert.Equal(7, first.Speed);
			Assert.Null(first.Partner);

			store.CurrentTransactionDomain.Undo();
			Assert.Equal(new[] { "M1", "M2" }, plant.Machines.Select(m => m.Name));
			Assert.Equal(100, first.Speed);
			Assert.Same(second, first.Partner);

			store.CurrentTransactionDomain.Redo();
			Assert.Equal(1, plant.Machines.Count);
			Assert.Equal(7, first.Speed);

			// With nothing to change, the command throws after removing M1, and the count staying
			// at 1 shows the removal was rolled back.
			Assert.Throws<InvalidOperationException>(() => new DeleteCommand(store, first, null).Execute());
			Assert.Equal(1, plant.Machines.Count);
		}

		[Fact]
		public void ArchiveFileComesBackAfterSaveAndOpen()
		{
			var fileName = this.FileName("Files.wvs");
			var store = new Store();
			BuildProject(store, fileName);
			var archive = store.DomainObjectManager.WorkingProject.CustomFileArchive;
			// Archive paths use backslashes, and the file is created under a Config folder inside
			// the project's archive.
			using (var stream = archive.CreateFile("Config\\Robot.txt").OpenWrite())
			{
				var bytes = Encoding.UTF8.GetBytes("payload");
				stream.Write(bytes, 0, bytes.Length);
			}

			// An empty folder is saved as well, which the reopened archive checks for.
			archive.CreateFolder("Empty");
			store.Solution.Save();

			var opened = new Store();
			opened.Solution.Open(fileName);
			var openedArchive = opened.DomainObjectManager.WorkingProject.CustomFileArchive;
			Assert.True(openedArchive.FolderExists("Empty"));
			var file = openedArchive.GetFolder("Config").GetFile("Robot.txt");
			Assert.Equal("Config\\Robot.txt", file.FullName);
			using (var reader = new StreamReader(file.OpenRead()))
			{
				Assert.Equal("payload", reader.ReadToEnd());
			}

			file.Remove();
			Assert.False(openedArchive.FileExists("Config/Robot.txt"));
		}

		[Fact]
		public void CatalogOpensReadOnlyAndItsElementIsInstantiated()
		{
			var catalogFile = this.FileName("Machines.afc");
			var catalogStore = new Store();
			// The catalog is made in its own store, and its element is created with
			// CreateDomainObject and placed in a subfolder rather than added to a project.
			catalogStore.Solution.NewCatalog(catalogFile);
			var catalog = catalogStore.DomainObjectManager.WorkingCatalog;
			var folder = catalog.SubFolders.AddNew("Robots");
			var element = (IMachine)catalogStore.DomainObjectManager.CreateDomainObject(typeof(IMachine), "KR-Element");
			element.Speed = 42;
			folder.Contents.Add(element);
			catalogStore.Solution.Save();

			var store = new Store();
			var plant = BuildProject(store, null);
			CatalogEventArgs added = null;
			store.Solution.CatalogAdded += (s, e) => added = e;
			// The catalog is named after its file, so Machines comes from Machines.afc, and it
			// opens read-only, so setting a property on its element throws.
			var opened = (IDomainCatalog)store.Solution.AddCatalog(catalogFile);
			Assert.Equal("Machines", added.CatalogName);
			Assert.True(((ICatalog)opened).ReadOnly);
			var elements = opened.SubFolders["Robots"].Contents.OfType<IMachine>().ToList();
			Assert.Equal(new[] { "KR-Element" }, elements.Select(e => e.Name));
			Assert.True(store.DomainObjectManager.IsCatalogObject(elements[0]));
			Assert.Throws<InvalidOperationException>(() => elements[0].Speed = 1);

			// Copying the catalog element into the working project and adding it to the plant
			// gives a writable project object that keeps speed 42 and is addressed by a path under
			// the plant.
			var instance = (IMachine)store.DomainObjectManager.Copy(elements[0], store.DomainObjectManager.WorkingProject);
			plant.Machines.Add(instance);
			Assert.Equal(42, instance.Speed);
			Assert.True(store.DomainObjectManager.IsProjectObject(instance));
			Assert.Equal("\\Plant\\KR-Element", store.DomainObjectManager.GetPath(instance));
		}

		private static void SetFileVersion(string fileName, string version)
		{
			// Opens the saved project as a zip in update mode to rewrite the version attribute of
			// its .objectstore.xml entry.
			using (var zip = ZipFile.Open(fileName, ZipArchiveMode.Update))
			{
				var entry = zip.GetEntry(".objectstore.xml");
				string text;
				using (var reader = new StreamReader(entry.Open()))
				{
					text = reader.ReadToEnd();
				}

				// Deleting the entry and creating it again writes the new text from scratch, so no
				// bytes of the old, possibly longer, text remain.
				entry.Delete();
				text = System.Text.RegularExpressions.Regex.Replace(text, "Version=\"[^\"]*\"", "Version=\"" + version + "\"");
				using (var writer = new StreamWriter(zip.CreateEntry(".objectstore.xml").Open()))
				{
					writer.Write(text);
				}
			}
		}

		/// <summary>
		/// A command whose DoExecute runs inside the base class's transaction: it removes target
		/// and then sets changed's speed to 7, or throws after the removal when changed is null so
		/// the rollback can be observed.
		/// </summary>
		private class DeleteCommand : CommandBase
		{
			private readonly IMachine target;
			private readonly IMachine changed;

			public DeleteCommand(IObjectStore store, IMachine target, IMachine changed)
				: base(store)
			{
				this.target = target;
				this.changed = changed;
			}

			public override string CommandName => "Delete";

			protected override void DoExecute()
			{
				this.target.Remove();
				if (this.changed == null)
				{
					throw new InvalidOperationException("fails after the removal");
				}

				this.changed.Speed = 7;
			}
		}
	}
}
