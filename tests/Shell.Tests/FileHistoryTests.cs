/*
 * Starts the shell's component framework with the edit commands and the atoms services, builds a
 * project with one controller and one imported source file, and sets a change history on that
 * file. It then selects the file and reads the display names of the file history submenu. Each
 * instance owns a temporary folder that is created when the field initializes and deleted with all
 * its contents in Dispose. The project, the copied source and the user configuration all live in
 * that folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.StandardUI;
using Syritia.UIFramework;
using Xunit;

namespace Shell.Tests
{
    public class FileHistoryTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so the GUID suffix gives each run its own
        /// folder and runs never share files.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "FileHistory" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The file history submenu of 102's edit commands (component from the shell's configuration): for the
        /// selected controller file it lists the file's change history, newest first.
        /// </summary>
        [Fact]
        public void FileHistoryListsTheChangesOfTheSelectedFile()
        {
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore", "EditCommands");
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                // Added before Init so that this component is initialized together with the
                // configured ones. The atoms implementation assembly is also loaded before Init.
                framework.Add(new AtomsServicesComponent(), "AtomsServices");
                Assembly.Load("BelneVel.AtomsImpl");
                framework.Init();
                var store = framework.GetService<IObjectStore>();
                store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
                var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
                var controller = store.CreateDomainObject<IDeviceController>("KRC1");
                cell.DeviceControllers.Add(controller);
                string source = Path.Combine(this.folder, "cell.src");
                File.WriteAllText(source, "DEF cell()\r\nEND\r\n");
                var add = CommandProvider.GetInstance(store).GetCommand<IAddExternalFileCommand>();
                // The manifest maps the copied file to KRC:\R1\cell.src on the controller. The
                // last argument is the same path without the drive colon. CreatedFile then holds
                // the file object this call made.
                add.Execute(controller, new ExternalFileManifest("File", "Copy", @"KRC:\R1\cell.src", null, null, null), source, @"KRC\R1\cell.src");
                var file = add.CreatedFile;
                // The entries are given oldest first and the asserted submenu order is the
                // reverse, so the check proves the newest-first sort and not the input order.
                // Version(1, 2) is expected back as V1.2.0, so the shown version always has three
                // parts.
                ChangeHistoryAccessor.SetChangeHistoryEntries(new[]
                {
                    new ChangeHistoryEntry { Name = "Base", ChangeType = ChangeType.Add, Version = new Version(1, 2), Timestamp = new DateTime(2020, 1, 1) },
                    new ChangeHistoryEntry { Name = "Gripper", ChangeType = ChangeType.Edit, Version = new Version(2, 0), Timestamp = new DateTime(2021, 1, 1) },
                }, file);
                var ui = framework.GetService<IUIFramework2>();
                // The submenu is built for the selected object, so the file must be selected
                // before the sub-commands are read.
                ui.SelectedObject = new SelectionObject(file);

                // The command is found by OriginalName among the component's commands. Single
                // fails if that name is missing or appears twice.
                var history = ((SyritiaComponent)framework.GetComponent("EditCommands")).Commands.Cast<Command>().Single(c => c.OriginalName == "TreeViews.FileHistory");
                var entries = ((CollectionCommand)history).SubCommandInfos.Cast<CommandInfo>().Select(i => i.DisplayName).ToList();
                // Exactly one submenu entry is expected per history entry, with nothing added.
                Assert.Equal(2, entries.Count);
                Assert.StartsWith("File was edited: Gripper (V2.0.0)", entries[0]);
                Assert.StartsWith("File was added: Base (V1.2.0)", entries[1]);
            }
        }
    }
}
