/*
 * Runs the symbol table filters of the wizard end to end on a real component framework. The test
 * builds a project whose controller has a digital inputs list of two elements and sets a German
 * text on the first element. It makes that controller the active one through the UI context,
 * writes a CSV file through the export filter's page, and reads an edited copy back through the
 * import filter's page. xUnit builds a fresh instance for each test and disposes it afterwards, so
 * every run has its own temporary folder for the configuration, the solution and the CSV file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Extensions;
using BelneVel.AtomsServices.Commands;
using BelneVel.SignalConnection.ImportExportWizards;
using BelneVel.SignalConnection.ImportExportWizards.SymbolTableExport;
using BelneVel.SignalConnection.ImportExportWizards.SymbolTableImport;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.StandardUI;
using Syritia.UIFramework;
using Xunit;

namespace Shell.Tests
{
    public class SymbolTableWizardTests : IDisposable
    {
        /// <summary>
        /// The folder name ends in a GUID in the N format (32 hex digits with no hyphens), so runs
        /// on the same machine do not share a folder. CreateDirectory returns the folder, and its
        /// full path is kept.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "SymbolTableWizard" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            // The delete is recursive, so the config, solution and CSV files written during the
            // test go with the folder.
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The symbol table filters of the import/export wizard (101, component "SignalConnectionImportExport" of the
        /// shell's configuration) on the active controller of a project: the German user texts of its inputs are
        /// exported through the export filter's page, the file is edited and imported through the import filter's
        /// page, which sets the edited text and leaves the unknown key out.
        /// </summary>
        [Fact]
        public void TheActiveControllersUserTextsAreExportedAndImportedAgain()
        {
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore", "SignalConnectionImportExport");
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Init();
                // The assembly is loaded by name, since nothing in this file references it at
                // compile time.
                Assembly.Load("BelneVel.AtomsImpl");
                var store = framework.GetService<IObjectStore>();
                store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
                var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
                var controller = store.CreateDomainObject<IDeviceController>("KRC1");
                cell.DeviceControllers.Add(controller);
                // The patterns carry the placeholder %n% for the element's index. With TargetIndex
                // 1 the display pattern gives IN1, which is the first column the export writes
                // below.
                new AddResourceListCommand(store, controller, PredefinedResourceList.DigitalInputs) { MaxCount = 2, TargetNamePattern = "$IN[%n%]", DisplayNamePattern = "IN%n%" }.Execute();
                // Single fails the test unless the command created exactly one list.
                var inputs = controller.Resources.Single();
                for (int index = 1; index <= 2; index++)
                {
                    var element = store.CreateDomainObject<IResourceListElement>("DigitalInputs" + index);
                    element.TargetIndex = index;
                    inputs.Items.Add(element);
                }

                CultureInfo german = CultureInfo.GetCultureInfo("de");
                // Only the first input gets a text and the second stays empty, which is why the
                // export's second line is IN2 followed by a bare semicolon.
                DefaultDescriptionAttribute.SetValue(inputs.Items.First(), "Greifer zu", german);
                var ui = framework.GetService<IUIFramework2>();
                // The filters work on the controller this context holds, so the context is set
                // before either filter runs.
                ui.GetContext("BelneVel.ActiveDeviceController").Value = controller;
                var wizard = (ImportExportWizardsComponent)framework.GetComponent("SignalConnectionImportExport");
                string file = Path.Combine(this.folder, "Robot.csv");

                var export = new SymbolTableExportFilter(wizard.UIFramework);
                // NextPage brings up the page that holds the language box and the file name box
                // that Fill sets; Finish then writes the file.
                export.NextPage();
                Fill(export.CurrentPage, german, file);
                export.Finish();
                Assert.Equal(new[] { "IN1;Greifer zu", "IN2;" }, File.ReadAllLines(file));

                // IN2 now carries a new text and IN9 matches no input, so the import has to set
                // one text and skip one line.
                File.WriteAllLines(file, new[] { "IN1;Greifer zu", "IN2;Greifer offen", "IN9;Unbekannt" });
                var import = new SymbolTableImportFilter(wizard);
                import.NextPage();
                Fill(import.CurrentPage, german, file);
                import.Finish();

                Assert.True(import.IsFinished);
                // Texts are read back in the order of inputs.Items, so the first value is the
                // unchanged text of IN1 and the second is the imported text of IN2.
                Assert.Equal(new[] { "Greifer zu", "Greifer offen" }, inputs.Items.Select(i => DefaultDescriptionAttribute.GetValue(i, german, false)));
            }
        }

        /// <summary>
        /// Chooses the language and types the file name on a wizard page, as the user does.
        /// </summary>
        private static void Fill(Control page, CultureInfo language, string file)
        {
            // Controls holds only the page's direct children, and Single fails the test unless
            // there is exactly one box of each kind.
            page.Controls.OfType<ComboBox>().Single().SelectedItem = language;
            page.Controls.OfType<TextBox>().Single().Text = file;
        }
    }
}
