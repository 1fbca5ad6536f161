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
	public class ControllerFromCatalogFolderTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "ControllerFromCatalogFolderTests" + Guid.NewGuid().ToString("N"));

		public ControllerFromCatalogFolderTests()
		{
			System.Reflection.Assembly.Load("BelneVel.AtomsImpl");
			Directory.CreateDirectory(this.folder);
		}

		public void Dispose()
		{
			Directory.Delete(this.folder, true);
		}

		/// <summary>A controller from a folder of a saved catalog, added to the cell by the command the program gets from
		/// 076's command provider, has its files under its own folder in the project (the store's archive path of a catalog
		/// element starts with its root path, which the command swaps for the new controller's folder).</summary>
		[Fact]
		public void ControllerFromACatalogFolderHasItsFilesUnderItsOwnFolderInTheProject()
		{
			var source = Path.Combine(this.folder, "Main.src");
			File.WriteAllText(source, "DEF Main()\nEND");
			var catalogFile = Path.Combine(this.folder, "Controllers.afc");
			var catalogStore = new Store();
			catalogStore.Solution.NewCatalog(catalogFile);
			var krc = catalogStore.DomainObjectManager.WorkingCatalog.SubFolders.AddNew("KRC").SubFolders.AddNew("V8");
			var original = catalogStore.CreateDomainObject<IDeviceController>("KRC4");
			krc.Contents.Add(original);
			CommandProvider.GetInstance(catalogStore).GetCommand<IAddExternalFileCommand>().Execute(original, new ExternalFileManifest("File", "Copy", @"KRC:\R1\Program\Main.src", null, null, null), source, @"KRC\R1\Program\Main.src");
			catalogStore.Solution.Save();

			var store = new Store();
			store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
			var catalog = (IDomainCatalog)store.Solution.AddCatalog(catalogFile);
			var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
			var command = CommandProvider.GetInstance(store).GetCommand<IAddDeviceControllerToCellCommand>();
			command.Execute(catalog.SubFolders["KRC"].SubFolders["V8"].Contents.OfType<IDeviceController>().Single());

			var file = cell.DeviceControllers.Single().ExternalFiles.Single();
			Assert.Equal(command.DeviceController.GetRootPath() + @"\ExternalFiles\KRC\R1\Program\Main.src", file.ArchiveFolderPath);
			using (var reader = new StreamReader(file.GetArchiveFile(store).OpenRead()))
			{
				Assert.Equal("DEF Main()\nEND", reader.ReadToEnd());
			}
		}
	}
}
