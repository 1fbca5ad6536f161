/*
 * Two tests follow a controller file and a catalog through the classes their commands use. The
 * first gives a controller in a new cell an external file through the add-file command, then
 * follows its stored MD5 hash through saving, a content change and removal. The second saves a
 * catalog with one controller, deploys it to an .acz, and opens that archive in another store. It
 * then imports the archive twice into a new catalog through the advanced import manager. Files go
 * to a per-instance temporary folder.
 */
using System;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Extensions;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.RuntimeTools.KinematicTools.Import;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace Online.Tests
{
    /// <summary>
    /// Runtime tools (031) behind the domain check, through the classes their commands call: the
    /// MD5 save/check/remove of a controller file (076's <see cref="ExternalFilesUtilities"/>) and
    /// the catalog export as .acz (the solution's Deploy) read back by the advanced catalog import.
    /// </summary>
    public class ControllerFileHashAndCatalogTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "rt-" + Guid.NewGuid().ToString("N"));

        public ControllerFileHashAndCatalogTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            // An IOException during cleanup is swallowed so it does not fail the test.
            try { Directory.Delete(this.folder, true); } catch (IOException) { }
        }

        [Fact]
        public void SavedMd5MatchesUntilTheControllerFileChanges()
        {
            var store = new Store();
            store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var controller = store.CreateDomainObject<IDeviceController>("KRC1");
            cell.DeviceControllers.Add(controller);
            var file = this.AddFile(store, controller, "DEF Main()\nEND", false);

            // A new file has no hash stored yet, so the check stays false until SaveMD5Hash
            // records one.
            Assert.False(ExternalFilesUtilities.CheckMD5Hash(file));
            file.SaveMD5Hash();
            Assert.True(ExternalFilesUtilities.CheckMD5Hash(file));

            // Adding again with overwrite on replaces the content of the same file object, so the
            // stored hash no longer matches the new text.
            Assert.Same(file, this.AddFile(store, controller, "DEF Main()\n  PTP HOME\nEND", true));
            Assert.False(ExternalFilesUtilities.CheckMD5Hash(file));

            file.RemoveMD5Hash();
            // RemoveMD5Hash deletes the property itself rather than leaving it empty.
            Assert.False(file.ContainsProperty("MD5Hash"));
        }

        [Fact]
        public void ExportedAczCatalogIsImportedOnceIntoAnotherCatalog()
        {
            var catalogFile = Path.Combine(this.folder, "Controllers.afc");
            var catalogStore = new Store();
            catalogStore.Solution.NewCatalog(catalogFile);
            var controllers = catalogStore.DomainObjectManager.WorkingCatalog.SubFolders.AddNew("Controllers");
            controllers.Contents.Add((IObject)catalogStore.CreateDomainObject<IDeviceController>("KRC4"));
            catalogStore.Solution.Save();

            // The export command's call: the open catalog written to the .acz, the solution stays on its file.
            var acz = Path.Combine(this.folder, "ExportedCatalog.acz");
            catalogStore.Solution.Deploy(acz);
            Assert.True(File.Exists(acz));
            Assert.Equal(catalogFile, catalogStore.Solution.ConnectionString);

            var source = new Store();
            source.Configuration.UseProjectCatalog = false;
            source.Solution.Open(acz);
            var target = new Store();
            target.Solution.NewCatalog(Path.Combine(this.folder, "Target.afc"));

            // The first import copies KRC4 into a Controllers subfolder of the target.
            Assert.Equal(new[] { "KRC4" }, Import(target, source).Select(o => ((IObject)o).Name));
            Assert.Single(target.DomainObjectManager.WorkingCatalog.SubFolders["Controllers"].Contents.OfType<IDeviceController>());

            // Items whose name the target folder holds already are left out.
            Assert.Empty(Import(target, source));
        }

        private static IDomainObject[] Import(Store target, Store source)
        {
            var manager = new AdvancedImportManager(target, source.Solution.WorkingCatalog);
            // Check, load and import run in one transaction ended by EndUpdate, inside a using so
            // it is disposed even if a step throws.
            using (var transaction = new BelneVel.AtomsServices.OsTrans(target, "AdvancedImportCatalog"))
            {
                manager.CheckAndLoadCatalogs();
                manager.PerformImport();
                transaction.EndUpdate();
            }

            // ImportedObjects lists only what this run added, so the second call returns an empty
            // array.
            return manager.ImportedObjects.ToArray();
        }

        private IExternalFile AddFile(Store store, IDeviceController controller, string content, bool overwrite)
        {
            var source = Path.Combine(this.folder, "Main.src");
            File.WriteAllText(source, content);
            // The command comes from the store's command provider, OverwriteExisting decides
            // whether a second add replaces the existing file, and CreatedFile returns the file it
            // made or replaced.
            var command = CommandProvider.GetInstance(store).GetCommand<IAddExternalFileCommand>();
            command.OverwriteExisting = overwrite;
            // The manifest's controller path and the relative target path both name the same
            // Main.src.
            command.Execute(controller, new ExternalFileManifest("File", "Copy", @"KRC:\R1\Program\Main.src", null, null, null), source, @"KRC\R1\Program\Main.src");
            return command.CreatedFile;
        }
    }
}
