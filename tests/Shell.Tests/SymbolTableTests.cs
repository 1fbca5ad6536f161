using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Extensions;
using BelneVel.AtomsServices.Commands;
using BelneVel.SymbolTable;
using BelneVel.SymbolTable.ImportExport;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.StandardUI;
using Syritia.UIFramework;
using Xunit;

namespace Shell.Tests
{
    public class SymbolTableTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "SymbolTable" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The symbol table editor's view model from the shell's configuration (its editor component shows a WPF
        /// view and cannot load under Mono, DESIGN.md): it shows the active controller's inputs with the user texts
        /// of two languages and edits them; the table is exported per language.
        /// </summary>
        [Fact]
        public void SymbolTableOfTheActiveControllerIsEditedAndExported()
        {
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore", "BelneVel.SymbolTable.SymbolTableViewModel");
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Init();
                Assembly.Load("BelneVel.AtomsImpl");
                var store = framework.GetService<IObjectStore>();
                store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
                var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
                var controller = store.CreateDomainObject<IDeviceController>("KRC1");
                cell.DeviceControllers.Add(controller);
                new AddResourceListCommand(store, controller, PredefinedResourceList.DigitalInputs) { MaxCount = 2, TargetNamePattern = "$IN[%n%]", DisplayNamePattern = "IN%n%" }.Execute();
                var inputs = controller.Resources.Single();
                for (int index = 1; index <= 2; index++)
                {
                    var element = store.CreateDomainObject<IResourceListElement>("DigitalInputs" + index);
                    element.TargetIndex = index;
                    inputs.Items.Add(element);
                }
                framework.GetService<IUIFramework2>().GetContext("BelneVel.ActiveDeviceController").Value = controller;

                var viewModel = (SymbolTableViewModel)framework.GetComponent("BelneVel.SymbolTable.SymbolTableViewModel");
                viewModel.FirstCulture = CultureInfo.GetCultureInfo("de");
                viewModel.SecondCulture = CultureInfo.GetCultureInfo("en");
                Assert.Same(inputs, viewModel.SelectedGroup);
                var entry = viewModel.Entries.First();
                entry.FirstDescription = "Greifer zu";
                entry.SecondDescription = "Gripper closed";
                Assert.Equal(new[] { "Greifer zu", string.Empty }, viewModel.Entries.Select(e => e.FirstDescription));
                Assert.Equal("Gripper closed", viewModel.Entries.First().SecondDescription);

                SymbolTableIO.ExportSymbolTable(controller.Resources, viewModel.SecondCulture, this.folder, "Robot", new Extension("csv", ';'));
                Assert.Equal(new[] { "IN1;Gripper closed", "IN2;" }, File.ReadAllLines(Path.Combine(this.folder, "Robot.en.csv")));
            }
        }
    }
}
