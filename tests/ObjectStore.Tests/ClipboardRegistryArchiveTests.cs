/*
 * Covers the object store's clipboard, its catalog registry and the events of its file archive.
 * The sample tree is a plant with two machines, where M1 has a speed, one axis limit and a partner
 * link to M2. The tests check that pasted copies are independent yet keep their inner link, and
 * that registered catalogs are saved and opened read-only with a new solution. They also check
 * that the clipboard catalogs are never saved, and the order of the archive events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace ObjectStore.Tests
{
	public class ClipboardRegistryArchiveTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "ObjectStoreTests" + Guid.NewGuid().ToString("N"));

		public ClipboardRegistryArchiveTests()
		{
			Directory.CreateDirectory(this.folder);
		}

		public void Dispose()
		{
			Directory.Delete(this.folder, true);
		}

		/// <summary>
		/// New is called without a file name; M1's partner is M2 of the same plant, a link the
		/// paste test expects to point at each copy's own M2.
		/// </summary>
		private static IPlant BuildPlant(IObjectStore store)
		{
			store.Solution.New();
			var plant = (IPlant)store.DomainObjectManager.AddNew(typeof(IPlant), "Plant");
			var first = plant.Machines.AddNew("M1");
			first.Speed = 100;
			first.Axes[0].Limit = 1.5;
			first.Partner = plant.Machines.AddNew("M2");
			return plant;
		}

		[Fact]
		public void CopiedTreeIsPastedAsIndependentCopiesWithInnerLinks()
		{
			var store = new Store();
			var plant = BuildPlant(store);
			var root = (IComposite)store.Solution.WorkingProject;
			var clipboard = store.ClipboardManager;
			// The working project root cannot itself be copied, yet it can be a paste target.
			Assert.False(clipboard.IsSupported(root));

			clipboard.Copy(plant);
			// Changing the original after Copy must not show in the pastes, which still read 100,
			// so the copy holds the state at the moment of copying.
			plant.Machines["M1"].Speed = 5;
			Assert.True(clipboard.CanPaste(root));
			clipboard.Paste(root);
			clipboard.Paste(root);

			var plants = store.DomainObjectManager.GetDomainObjects<IPlant>();
			// The original plus two pastes gives three plants, and the two pastes are different
			// objects.
			Assert.Equal(3, plants.Length);
			var pasted = plants.Where(p => p != plant).ToList();
			Assert.NotSame(pasted[0], pasted[1]);
			foreach (var copy in pasted)
			{
				var m1 = copy.Machines["M1"];
				Assert.Equal(100, m1.Speed);
				Assert.Equal(1.5, m1.Axes.Single().Limit);
				Assert.Same(copy.Machines["M2"], m1.Partner);
			}

			// Drag and drop: the descriptor finds the dragged object, or a new unplaced copy of it for a target.
			var descriptors = clipboard.GetDropData(clipboard.GetDragData(new object[] { plant.Machines["M2"] }));
			Assert.Same(plant.Machines["M2"], clipboard.GetObject(descriptors.Single()));
			var dropped = (IMachine)clipboard.GetObject(descriptors.Single(), plant);
			Assert.NotSame(plant.Machines["M2"], dropped);
			Assert.Null(dropped.Parent);
		}

		[Fact]
		public void RegisteredCatalogIsSavedAndOpenedReadOnlyWithNewSolution()
		{
			var catalogFile = Path.Combine(this.folder, "Parts.afc");
			var catalogStore = new Store();
			catalogStore.Solution.NewCatalog(catalogFile);
			catalogStore.Solution.Save();

			var store = new Store();
			store.Configuration.DefaultCatalogDirectory = this.folder;
			// The name passed is null, and the entry is found below as "Parts", the catalog file's
			// name without its extension; version 1.2 is kept.
			store.CatalogRegistry.Register(null, catalogFile, new Version(1, 2), true, true);
			store.CatalogRegistry.Register("Other", Path.Combine(this.folder, "Missing.afc"), null, false, true);
			store.CatalogRegistry.Save();

			var next = new Store();
			next.Configuration.DefaultCatalogDirectory = this.folder;
			var entry = next.CatalogRegistry.FindEntryByFilename(catalogFile);
			Assert.Equal("Parts", entry.Name);
			Assert.Equal(new Version(1, 2), entry.Version);
			// The entry for the missing file is saved and counted too, but it is not among the
			// catalogs that a new solution opens.
			Assert.Equal(2, next.CatalogRegistry.Count());

			next.Solution.New();
			Assert.Equal(new[] { "clpcat", "prjcat", "Parts" }, next.Solution.Catalogs.Keys);
			var catalog = next.Solution.Catalogs["Parts"];
			Assert.True(catalog.ReadOnly);
			// Being read-only, the registered catalog refuses pastes.
			Assert.False(next.ClipboardManager.CanPaste(catalog));
		}

		/// <summary>Every open solution holds the clipboard catalogs "clpcat" (copies into the project pass through it) and
		/// "prjcat"; they are kept in memory only, so the saved file names no catalog and they come back empty when it opens.</summary>
		[Fact]
		public void SolutionHoldsClipboardCatalogsThatAreNotSaved()
		{
			var store = new Store();
			var plant = BuildPlant(store);
			var clpcat = store.Solution.Catalogs["clpcat"];
			Assert.True(clpcat.IsClipboardObject);
			// The plant is copied into clpcat first and then copied again with a null target,
			// which puts the second copy in the working project.
			var copy = store.DomainObjectManager.Copy(store.DomainObjectManager.Copy(plant, (IDomainRoot)clpcat), null);
			Assert.Same(store.Solution.WorkingProject, ((IObject)copy).Root);
			clpcat.CustomFileArchive.Clear();

			var file = Path.Combine(this.folder, "Cell.wvs");
			store.Solution.SaveAs(file);
			var next = new Store();
			next.Solution.Open(file);
			Assert.Equal(new[] { "clpcat", "prjcat" }, next.Solution.Catalogs.Keys);
			Assert.All(next.Solution.Catalogs.Values, c => Assert.True(c.IsClipboardObject && ((IDomainRoot)c).Contents.Count == 0));
		}

		[Fact]
		public void ArchiveReportsCreatedChangedRenamedAndRemovedObjects()
		{
			var store = new Store();
			store.Solution.New();
			var archive = store.DomainObjectManager.WorkingProject.CustomFileArchive;
			var events = new List<string>();
			var notifications = (IArchiveNotifications)archive.Archive;
			notifications.ArchiveObjectCreated += (s, e) => events.Add("created " + e.ArchiveObject.FullName);
			notifications.ArchiveFileChanged += (s, e) => events.Add("changed " + e.ArchiveFile.FullName);
			notifications.ArchiveObjectRenamed += (s, e) => events.Add("renamed " + e.OldName + " " + e.ArchiveObject.FullName);
			notifications.ArchiveObjectRemoved += (s, e) => events.Add("removed " + e.ArchiveObject.FullName);

			// This one call creates the KRC folder as well as the file, and both raise a created
			// event, the folder's first.
			var file = archive.CreateFile("KRC\\a.src");
			// Opening the file for writing and closing it again raises the changed event.
			file.OpenWrite().Dispose();
			// The rename event carries the old short name and the new full path.
			file.Name = "b.src";
			file.Remove();

			Assert.Equal(new[] { "created KRC", "created KRC\\a.src", "changed KRC\\a.src", "renamed a.src KRC\\b.src", "removed KRC\\b.src" }, events);
		}
	}
}
