using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BelneVel.Atoms;
using BelneVel.AtomsServices;
using BelneVel.ImportExportWizard;
using BelneVel.ImportExportWizard.CSVPathImport;
using BelneVel.ImportExportWizard.DefaultPages;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.StandardUI;
using Xunit;

namespace Shell.Tests
{
    public class CsvPathImportTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "CsvPathImport" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The CSV path filter the wizard gets from the shell's configured provider: a file with a line that is no
        /// number fails and imports nothing; its two good lines alone become a spline path of two Cartesian points.
        /// The atoms services component is sited without its start, which reads the application core (not loadable
        /// under Mono, DESIGN.md); the atoms' domain implementations are loaded.
        /// </summary>
        [Fact]
        public void CsvFileWithTwoGoodLinesAndOneBadOne()
        {
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore", "ImportExport", "CSVPathImport");
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Add(new AtomsServicesComponent(), "AtomsServices");
                Assembly.Load("BelneVel.AtomsImpl");
                framework.Init();
                var store = framework.GetService<IObjectStore>();
                store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
                var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
                var wizard = (ImportExportComponent)framework.GetComponent("ImportExport");
                string csv = Path.Combine(this.folder, "path.csv");

                File.WriteAllLines(csv, new[] { "100;0;500;0;90;0", "200;0;500;0;90;0", "300;x;500;0;90;0" });
                var filter = (CSVPathImportFilter)wizard.GetImportExportFilter(wizard.Providers.Single(p => p.FormatName == "CSVPath")).Single();
                filter.FileName = csv;
                filter.NextPage();
                filter.NextPage();
                Assert.True(filter.CanDoFinish);
                filter.Finish();
                Assert.IsType<DefaultImportFailedPage>(filter.CurrentPage);
                Assert.Empty(cell.Paths);

                File.WriteAllLines(csv, new[] { "100;0;500;0;90;0", "200;0;500;0;90;0" });
                filter = (CSVPathImportFilter)wizard.GetImportExportFilter(wizard.Providers.Single(p => p.FormatName == "CSVPath")).Single();
                filter.FileName = csv;
                filter.NextPage();
                filter.NextPage();
                filter.Finish();
                Assert.IsType<DefaultImportSucceededPage>(filter.CurrentPage);
                var path = cell.Paths.Single();
                Assert.Equal("Import", path.DisplayName);
                Assert.Equal(new[] { 100.0, 200.0 }, path.MotionNodes.Select(n => n.CartesianPosition.X));
            }
        }
    }
}
