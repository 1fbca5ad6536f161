/*
 * Runs the supply voltage analyzer of the drive configuration against two controllers, one with a
 * supply voltage of 400 and one with 123. The analyzer loader creates the analyzer from its type
 * name, given a container that holds a transaction service and a catalog service over the same
 * store. The analyzer must report nothing for the first controller and one error naming the
 * second. It must also offer a solution mentioning 400 that, once applied, sets that voltage and
 * leaves nothing more to report.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.CatalogServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.ProjectAnalysis;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ProjectAnalysis.Ioc;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MadaConfig.Tests
{
    public class MachineDataAnalyzerTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "MadaConfigTests" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The supply voltage analyzer of the drive configuration, loaded as the analysis component loads the
        /// analyzers its configuration lists, reports the one controller whose supply voltage the controller
        /// cannot take, offers the compatible voltages, and is content once the offered 400 V is applied.
        /// </summary>
        [Fact]
        public void SupplyVoltageAnalyzerReportsTheWrongVoltageAndItsSolutionSetsACompatibleOne()
        {
            System.Reflection.Assembly.Load("BelneVel.AtomsImpl");
            var store = new Store();
            store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var good = this.AddController(store, cell, "KRC1", 400);
            var wrong = this.AddController(store, cell, "KRC2", 123);

            var container = new Container();
            container.Register<ITransactionService>(new TransactionService(store));
            container.Register<ICatalogService>(CatalogService.GetInstance(null, store));
            var configuration = new ProjectAnalysisConfiguration();
            // The analyzer is named only by its assembly-qualified type string, so the loader
            // resolves it by name at load time instead of the test referencing the type.
            configuration.Analyzers.Add(new ProjectAnalyzerConfigElement { Name = "InvalidSupplyVoltage", Type = "BelneVel.MadaConfiguration.WorkVisual.Analyzers.InvalidSupplyVoltageAnalyzer, BelneVel.MadaConfiguration.WorkVisual" });
            var loaded = new List<IProjectAnalyzer>();
            // LoadAnalyzers hands each analyzer it creates to the callback, and collecting them
            // lets the test assert that exactly one was loaded and cast it to the controller
            // analyzer base.
            new AnalyzerLoader(container, null, AnalyzerLogger.GetInstance()).LoadAnalyzers(configuration, loaded.Add);
            var analyzer = (AnalyzerBase<IDeviceController>)Assert.Single(loaded);

            Assert.Empty(analyzer.Analyze(good));
            var result = Assert.Single(analyzer.Analyze(wrong));
            Assert.Equal(ResultType.Error, result.ResultType);
            Assert.Contains("KRC2", result.Message);
            // The solution picked is the one whose text mentions 400, and it is applied by passing
            // its own Tag back to Solve, which must return true.
            var solution = result.Solutions.Single(s => s.Text.Contains("400"));

            Assert.True(solution.Solve(solution.Tag));

            Assert.Equal(400, wrong.GetSupplyVoltage());
            Assert.Empty(analyzer.Analyze(wrong));
        }

        private IDeviceController AddController(Store store, ICell cell, string name, int supplyVoltage)
        {
            var controller = store.CreateDomainObject<IDeviceController>(name);
            controller.DisplayName = name;
            cell.DeviceControllers.Add(controller);
            // The SupplyVoltage property is created inside a transaction and committed there,
            // before the controller is handed back.
            using (var transaction = new TransactionService(store).GetTransaction("Supply voltage", true))
            {
                controller.PropertiesRoot.CreateProperty("SupplyVoltage", supplyVoltage);
                transaction.Commit();
            }

            return controller;
        }
    }
}
