using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using BelneVel.AFApplicationCore.View;
using BelneVel.BrisaLio.CatalogExchange.ViewModels;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.IO;
using Xunit;

namespace Shell.Tests
{
    public class CatalogExchangeTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "CatalogExchange" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly CallRecorder<ILandaliaMessageBoxLauncher> messageBox = new CallRecorder<ILandaliaMessageBoxLauncher>();

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The catalog exchange dialog's logic on a catalog folder with Robots 1.0 installed and Robots 2.0 in its
        /// repository: picking 2.0 and applying it marks its file for the exchange. The exchange itself (archive 1.0,
        /// install 2.0, restart) is made with the application (014, WPF-bound), which cannot load under Mono.
        /// </summary>
        [Fact]
        public void ApplyMarksTheRepositoryVersionForExchange()
        {
            this.Catalog("Robots.afc", "1.0.0.0");
            string archived = this.Catalog("Repository/Robots/2.0.0.0/Robots.afc", "2.0.0.0");
            var model = this.Model();

            Assert.Equal(new Version(1, 0, 0, 0), model.CurrentRobotCatalogVersion);
            Assert.Equal(2, model.AvailableRobotsVersions.Count);
            Assert.False(model.ExchangeButtonEnabled);
            model.SelectedRobotCatalogVersion = model.AvailableRobotsVersions.Single(x => !x.IsActive);
            Assert.True(model.ApplyChangesButtonEnabled);

            model.ApplyChangesCommand.Execute(null);

            Assert.Equal(new Version(2, 0, 0, 0), model.RobotCatalogVersion);
            Assert.Equal(new[] { archived }, model.CatalogsPathsToReplace);
            Assert.False(model.ApplyChangesButtonEnabled);
            Assert.True(model.ExchangeButtonEnabled);
        }

        /// <summary>
        /// The import's steps: the version comes from the archive's metadata, a version the repository holds is
        /// recognised, and an archive without metadata is refused.
        /// </summary>
        [Fact]
        public void ImportReadsTheVersionFromTheArchive()
        {
            this.Catalog("Robots.afc", "1.0.0.0");
            var model = this.Model();
            string newer = this.Catalog("Import/Robots.afc", "3.1.0.0");

            Assert.False(model.ReadZippedFileForVersion(newer));
            Assert.Equal(new Version(3, 1, 0, 0), model.RobotCatalogVersion);
            Assert.True(model.ReadZippedFileForVersion(Path.Combine(this.folder, "Robots.afc")));
            string empty = Path.Combine(this.folder, "Import", "ExternalKinematics.afc");
            using (ZipFile.Open(empty, ZipArchiveMode.Create))
            {
            }

            Assert.Throws<InvalidDataException>(() => model.ReadZippedFileForVersion(empty));
        }

        /// <summary>
        /// Removing a repository version deletes its folder and leaves only the installed catalog, which becomes the
        /// selection again.
        /// </summary>
        [Fact]
        public void RemoveDeletesTheRepositoryVersion()
        {
            this.Catalog("Robots.afc", "1.0.0.0");
            string archived = this.Catalog("Repository/Robots/2.0.0.0/Robots.afc", "2.0.0.0");
            var model = this.Model();
            model.SelectedRobotCatalogVersion = model.AvailableRobotsVersions.Single(x => !x.IsActive);

            model.RemoveSelectedCatalogCommand.Execute(CatalogTypeEnums.Robots);

            Assert.False(Directory.Exists(Path.GetDirectoryName(archived)));
            Assert.True(model.AvailableRobotsVersions.Single().IsActive);
            Assert.Same(model.AvailableRobotsVersions[0], model.SelectedRobotCatalogVersion);
            Assert.False(model.RemoveRobotsCatalogButtonEnabled);
        }

        /// <summary>The dialog's view model without the application (no class of it loads under Mono).</summary>
        private CatalogExchangeViewModel Model()
        {
            return new CatalogExchangeViewModel(this.folder, "Cell.wvs", null, new FileSystemAccess(), new DirectoryInfoFactory(),
                new FileInfoFactory(), new CallRecorder<IOpenFileDialog>().Instance, this.messageBox.Instance);
        }

        /// <summary>A catalog archive whose metadata names the version.</summary>
        private string Catalog(string relativePath, string version)
        {
            string path = Path.Combine(this.folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var archive = ZipFile.Open(path, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(archive.CreateEntry("_DATA/CatalogMetadata.xml").Open()))
            {
                writer.Write("<CatalogMetadata Type=\"Robots\" Version=\"" + version + "\" />");
            }

            return path;
        }
    }
}
