/*
 * Exports a robot from a cell into a catalog file twice, then reopens that file to check what the
 * export stored. The robot is given a machine-data file in its external file repository, and one
 * exporter writes the robot into a new catalog file. A second exporter writes it again into the
 * same file. A separate store opened on the file must then hold one robot that carries the
 * Exported property and the same machine-data text.
 */
using System;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.CatalogServices;
using BelneVel.AtomsServices.Commands;
using Syritia.ObjectStore;
using Xunit;

namespace MadaConfig.Tests
{
    public class KinematicsExportTests : IDisposable
    {
        /// <summary>
        /// This is the path of the machine-data file among the exported robot's external files,
        /// with a backslash between folder and file, as the reopened catalog's repository is
        /// queried with it.
        /// </summary>
        private const string MachineDat = @"Mada\$machine.dat";

        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "KinematicsExport" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// Export a kinematic: the catalog exporter that the export wizard's model (159 <c>KinematicsExportModel.Export</c>)
        /// hands the ticked machines to writes the robot of the cell, stamped as exported and with its machine-data file,
        /// into a new catalog file; a second export into that file replaces the robot instead of adding another.
        /// </summary>
        [Fact]
        public void ExportedRobotIsInTheCatalogFileWithItsMachineDataAndReplacedOnTheNextExport()
        {
            using (var framework = ShellConfig.Start(this.folder, "ObjectStore", "MadaConfiguration"))
            {
                var store = framework.GetService<IObjectStore>();
                store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
                var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
                var robot = store.CreateDomainObject<IKinematicMachine>("Robot");
                robot.DisplayName = "Robot";
                cell.PhysicalObjects.Add(robot);
                var machineDat = robot.GetExternalFilesRepository().GetFolder("Mada").GetFile("$machine.dat");
                // Creates the Mada folder before the file inside it is created and written.
                machineDat.Parent.Create();
                machineDat.Create();
                using (var writer = new StreamWriter(machineDat.OpenWrite()))
                {
                    writer.Write("&ACCESS RVP\r\nDEFDAT $MACHINE PUBLIC\r\nENDDAT\r\n");
                }

                string catalogFile = Path.Combine(this.folder, "ExportedKinematicsCatalog.afc");
                var stores = framework.GetService<IObjectStoreManager>();

                // The exporter returns the catalog's name, which here is the file name without its
                // .afc extension.
                Assert.Equal("ExportedKinematicsCatalog", new DomainObjectCatalogExporter(store, stores, catalogFile, true).ExportDomainObjects(new INamedDomainObject[] { robot }));
                // Exporting the same robot again into the existing file must replace it, so the
                // reopened catalog still holds a single kinematic machine.
                new DomainObjectCatalogExporter(store, stores, catalogFile, true).ExportDomainObjects(new INamedDomainObject[] { robot });

                var catalog = stores.Create();
                catalog.Solution.Open(catalogFile);
                var exported = Assert.Single(catalog.Solution.WorkingCatalog.GetChildren<IKinematicMachine>());
                Assert.Equal("Robot", exported.DisplayName);
                Assert.True(exported.PropertiesRoot.ContainsProperty("Exported"));
                using (var reader = new StreamReader(catalog.GetExternalFilesRepository(exported).GetFile(MachineDat).OpenRead()))
                {
                    Assert.Contains("DEFDAT $MACHINE", reader.ReadToEnd());
                }
            }
        }
    }
}
