using System;
using System.IO;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.OptionHandling;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace AtomsServices.Tests
{
	public class ClipboardCatalogTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "ClipboardCatalogTests" + Guid.NewGuid().ToString("N"));

		public ClipboardCatalogTests()
		{
			// The store finds the atoms' implementations among the loaded assemblies.
			System.Reflection.Assembly.Load("BelneVel.AtomsImpl");
			Directory.CreateDirectory(this.folder);
		}

		public void Dispose()
		{
			Directory.Delete(this.folder, true);
		}

		/// <summary>The project's known catalogs (076 <see cref="SolutionMetadataManager"/>) name the catalogs added to the
		/// solution, not the predefined clipboard catalogs it always holds; set on a new project before its first save
		/// (as 076 CreateProject does), they are written with that save.</summary>
		[Fact]
		public void KnownCatalogsOfTheProjectLeaveOutThePredefinedCatalogs()
		{
			var catalogFile = Path.Combine(this.folder, "Controllers.afc");
			var catalogStore = new Store();
			catalogStore.Solution.NewCatalog(catalogFile);
			catalogStore.Solution.Save();

			var store = new Store();
			store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
			store.Solution.AddCatalog(catalogFile);
			SolutionMetadataManager.SetSolutionKnownCatalogs(store.Solution);
			store.Solution.Save();

			var reopened = new Store();
			reopened.Solution.Open(Path.Combine(this.folder, "Cell.wvs"));
			Assert.Equal(new[] { "Controllers" }, SolutionMetadataManager.GetSolutionKnownCatalogs(reopened.Solution).Select(c => c.DisplayName));
		}

		/// <summary>An option description is copied into the solution's clipboard catalog "clpcat".</summary>
		[Fact]
		public void OptionDescriptionIsCopiedIntoTheClipboardCatalog()
		{
			var store = new Store();
			store.Solution.New();
			var option = store.CreateDomainObject<IOptionDescription>("Option");
			var copy = new OptionDescriptionDuplicator().CopyOptionDescriptionOverClipboardCatalog(option, store);
			Assert.NotSame(option, copy);
			Assert.Same(store.Solution.Catalogs["clpcat"], ((IObject)copy).Root);
		}
	}
}
