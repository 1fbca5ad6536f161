/*
 * Exercises the symbol table on projects whose controllers each have a digital input list of two
 * elements. One path goes through the editor's view model, taken as a configured component, and an
 * export written to the temporary folder. The other path goes through the merge context, which
 * compares the English user texts of two controllers. Both tests build the input list the same
 * way: the add-resource-list command, then two elements with target indices 1 and 2.
 */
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
using BelneVel.SymbolTable.Implementations;
using BelneVel.SymbolTable.Merge;
using BelneVel.Merge;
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
                // The patterns expand %n% to the element number. For example, element 1 becomes
                // $IN[1], shown as IN1, which is the name the export writes.
                new AddResourceListCommand(store, controller, PredefinedResourceList.DigitalInputs) { MaxCount = 2, TargetNamePattern = "$IN[%n%]", DisplayNamePattern = "IN%n%" }.Execute();
                // Single checks that the command added exactly one list to the controller.
                var inputs = controller.Resources.Single();
                for (int index = 1; index <= 2; index++)
                {
                    var element = store.CreateDomainObject<IResourceListElement>("DigitalInputs" + index);
                    element.TargetIndex = index;
                    inputs.Items.Add(element);
                }
                // The view model picks its controller from this context. SelectedGroup below
                // proves it took this controller's input list.
                framework.GetService<IUIFramework2>().GetContext("BelneVel.ActiveDeviceController").Value = controller;

                var viewModel = (SymbolTableViewModel)framework.GetComponent("BelneVel.SymbolTable.SymbolTableViewModel");
                viewModel.FirstCulture = CultureInfo.GetCultureInfo("de");
                viewModel.SecondCulture = CultureInfo.GetCultureInfo("en");
                Assert.Same(inputs, viewModel.SelectedGroup);
                // Entries follow the list's element order, so the first entry is IN1.
                var entry = viewModel.Entries.First();
                entry.FirstDescription = "Greifer zu";
                entry.SecondDescription = "Gripper closed";
                // Only the first entry was edited, so the second entry's German text is still
                // empty.
                Assert.Equal(new[] { "Greifer zu", string.Empty }, viewModel.Entries.Select(e => e.FirstDescription));
                Assert.Equal("Gripper closed", viewModel.Entries.First().SecondDescription);

                // The file name is the base name, the culture name and the extension, so Robot, en
                // and csv give Robot.en.csv. Each line joins the display name and the English text
                // with ';', and IN2 gets an empty text.
                SymbolTableIO.ExportSymbolTable(controller.Resources, viewModel.SecondCulture, this.folder, "Robot", new Extension("csv", ';'));
                Assert.Equal(new[] { "IN1;Gripper closed", "IN2;" }, File.ReadAllLines(Path.Combine(this.folder, "Robot.en.csv")));
            }
        }
        /// <summary>
        /// The symbol table's merge step between two controllers (SymbolTableMergeContext over SymbolTableMergeManager,
        /// with the shell's resource service; the merge wizard loads it only through the other version's component,
        /// SymbolTableComponent2, which is not built): the preview finds the inputs whose texts differ, the selected
        /// row's texts are copied into the target controller, input by input.
        /// </summary>
        [Fact]
        public void UserTextsAreMergedFromOneControllerIntoTheOther()
        {
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore");
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Init();
                Assembly.Load("BelneVel.AtomsImpl");
                var store = framework.GetService<IObjectStore>();
                store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
                var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
                var english = CultureInfo.GetCultureInfo("en");
                // Creates one controller in the shared cell with a two-input list named
                // DigitalInputs and returns its elements in order. Both controllers get identical
                // lists, so they can differ only in their texts.
                IResourceListElement[] Inputs(string name)
                {
                    var controller = store.CreateDomainObject<IDeviceController>(name);
                    cell.DeviceControllers.Add(controller);
                    new AddResourceListCommand(store, controller, PredefinedResourceList.DigitalInputs) { MaxCount = 2, TargetNamePattern = "$IN[%n%]", DisplayNamePattern = "IN%n%" }.Execute();
                    var inputs = controller.Resources.Single();
                    inputs.DisplayName = "DigitalInputs";
                    for (int index = 1; index <= 2; index++)
                    {
                        var element = store.CreateDomainObject<IResourceListElement>("DigitalInputs" + index);
                        element.TargetIndex = index;
                        inputs.Items.Add(element);
                    }

                    return inputs.Items.ToArray();
                }

                var source = Inputs("KRC1");
                var target = Inputs("KRC2");
                // The text is set inside an object store transaction named Texts. EndUpdate closes
                // the transaction before the using block disposes it.
                using (var change = new BelneVel.AtomsServices.OsTrans(store, "Texts"))
                {
                    // Only the source's first input gets an English text, so exactly one row is
                    // expected to differ.
                    DefaultDescriptionAttribute.SetValue(source[0], "Gripper closed", english);
                    change.EndUpdate();
                }

                var merge = new SymbolTableMergeContext(new SymbolTableMergeManager(framework.GetService<ICommonResourceService2>()), new SymbolTableLogger());
                // The controllers are read back from the cell in the order they were added. The
                // target comes first in each call, since the text is expected to end up in KRC2.
                var krc1 = cell.DeviceControllers[0];
                var krc2 = cell.DeviceControllers[1];
                Assert.True(merge.IsAvailable(krc2, krc1).Available);
                Assert.Equal(MergeChangeType.Modified, merge.ComputePreview(krc2, krc1).ChangeType);
                // Single picks the one changed row that may be merged. Selecting its source side
                // chooses the source text for CompleteMerge.
                var row = merge.ResourceDifferenceInfos.Single(r => r.MergeAllowed && r.MergeAction == MergeAction.Changed);
                row.SourceSelected = true;
                merge.CompleteMerge();

                Assert.Equal("Gripper closed", DefaultDescriptionAttribute.GetValue(target[0], english, false));
                // The second input had no text on either side, so it stays empty after the merge.
                Assert.Equal(string.Empty, DefaultDescriptionAttribute.GetValue(target[1], english, false));
            }
        }
    }
}
