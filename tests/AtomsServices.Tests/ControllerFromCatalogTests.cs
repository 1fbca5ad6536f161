using System;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Extensions;
using BelneVel.AtomsServices.Commands;
using Syritia.ObjectStore.DomainObjects;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace AtomsServices.Tests
{
	public class ControllerFromCatalogTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "ControllerFromCatalogTests" + Guid.NewGuid().ToString("N"));

		public ControllerFromCatalogTests()
		{
			Directory.CreateDirectory(this.folder);
		}

		public void Dispose()
		{
			Directory.Delete(this.folder, true);
		}

		/// <summary>A controller of a catalog added to the project lands in the cell with its files (076 AddDeviceControllerToCellCommand).</summary>
		[Fact]
		public void ControllerFromCatalogLandsInTheCellWithItsFiles()
		{
			var source = Path.Combine(this.folder, "Main.src");
			File.WriteAllText(source, "DEF Main()\nEND");
			var catalogFile = Path.Combine(this.folder, "Controllers.afc");
			var catalogStore = new Store();
			catalogStore.Solution.NewCatalog(catalogFile);
			var controllers = catalogStore.DomainObjectManager.WorkingCatalog.SubFolders.AddNew("Controllers");
			var original = catalogStore.CreateDomainObject<IDeviceController>("KRC4");
			controllers.Contents.Add(original);
			CommandProvider.GetInstance(catalogStore).GetCommand<IAddExternalFileCommand>().Execute(original, new ExternalFileManifest("File", "Copy", @"KRC:\R1\Program\Main.src", null, null, null), source, @"KRC\R1\Program\Main.src");
			catalogStore.Solution.Save();

			var store = new Store();
			store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
			var catalog = (IDomainCatalog)store.Solution.AddCatalog(catalogFile);
			var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
			var command = CommandProvider.GetInstance(store).GetCommand<IAddDeviceControllerToCellCommand>();
			command.Execute(catalog.SubFolders["Controllers"].Contents.OfType<IDeviceController>().Single());

			var added = cell.DeviceControllers.Single();
			Assert.Same(added, command.DeviceController);
			using (var reader = new StreamReader(added.ExternalFiles.Single().GetArchiveFile(store).OpenRead()))
			{
				Assert.Equal("DEF Main()\nEND", reader.ReadToEnd());
			}
		}
	}
}
