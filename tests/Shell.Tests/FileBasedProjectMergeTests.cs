using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Extensions;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.ProjectMerge;
using BelneVel.ProjectMerge.MergeHelpers;
using BelneVel.ProjectMerge.MergeHelpers.TreeNodes;
using BelneVel.ProjectMerge.UI;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.StandardUI;
using Syritia.UIFramework;
using Xunit;

namespace Shell.Tests
{
    public class FileBasedProjectMergeTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "FileMerge" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The file-based project merge (133's component from the shell's configuration) installs the two commands
        /// the merge component (195) hands the old merge on to, under the names it asks for.
        /// </summary>
        [Fact]
        public void ShellStartsProjectMergeWithTheCommandsTheMergeManagerHandsOnTo()
        {
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore", "ProjectMerge", "MergeManager");
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Init();
                var commands = framework.GetService<ISyritiaCommandManager>();
                Assert.NotNull(commands.GetCommandInfo("BelneVel.ProjectMerge").Command);
                Assert.NotNull(commands.GetCommandInfo("BelneVel.ProjectMergeDialog").Command);
            }
        }
    
        /// <summary>
        /// The file-based merge of the open project with another one (133's merge editor, whose window is WPF, followed
        /// through its view model): the two projects differ in one controller file and one controller setting; the
        /// tree shows both as changed and the merge takes the side chosen for each: the other project's firmware
        /// version, and the own Main.src. The managers report their progress through the merge component of the shell's
        /// configuration (133's ProjectMergeComponent, their environment as its commands set them up) to the progress
        /// service the UI framework serves.
        /// </summary>
        [Fact]
        public void MergeWithAnotherProjectTakesTheChosenSideOfTheChangedSettingAndFile()
        {
            string config = ShellConfig.With(this.folder, "UIFramework", "ServiceContainer", "ObjectStore", "ProjectMerge", "Diff");
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Init();
                Assembly.Load("BelneVel.AtomsImpl");
                var progress = (ProgressSink)framework.GetService<IProgress>();
                var component = (ProjectMergeComponent)framework.GetComponent("ProjectMerge");
                var stores = framework.GetService<IObjectStoreManager>();
                string other = Path.Combine(this.folder, "Other.wvs");
                var otherStore = stores.Create();
                this.NewProject(otherStore, other, "8.6.1", "other version");
                otherStore.Solution.Save();
                otherStore.Solution.Close();
                var store = framework.GetService<IObjectStore>();
                var controller = this.NewProject(store, Path.Combine(this.folder, "Cell.wvs"), "8.6.0", "own version");

                var manager = new ProjectMergeManager(controller, store, null, null, Guid.Empty, component, new MessageLogger("Merge", null), framework, null)
                {
                    SelectedMergeProjectType = SelectedMergeProject.ManualProject,
                    OnlineObjectStore = stores.Create(),
                };
                manager.GetProjectsInformation(null, null, null, Guid.Empty, new BelneVel.Contracts.ProjectInfo { Path = other });
                Assert.NotNull(manager.OnlineController);
                Assert.Equal(manager.ProgressText, progress.Message);

                // The controller's node of the editor's tree, without its bus configuration part (FDT, WPF types).
                var editor = new MergeEditorViewModel(store, new List<ProjectMergeManager> { manager }, framework, new MessageLogger("Merge", null), null, null, component);
                var properties = new ControllerPropertiesMergeNode(null, manager);
                var files = new ControllerExternalFilesMergeNode(null, manager);
                foreach (var node in new MergeTreeBaseNode[] { properties, files })
                {
                    node.ComputeChanges((text, value) => manager.ReportProgress(text, value));
                    editor.TreeModel.AddChild(node);
                }

                var firmware = properties.GetAllChildren<MergeTreeBaseNode>(properties).OfType<DomainObjectPropertyNode>().Single(n => "8.6.0".Equals(n.OfflineValue));
                Assert.Equal(NodeChangeType.Updated, firmware.NodeType);
                Assert.Equal("8.6.1", firmware.OnlineValue);
                var mainSrc = files.GetAllChildren<MergeTreeBaseNode>(files).OfType<ArchiveFileNode>().Single();
                Assert.Equal(NodeChangeType.Updated, mainSrc.NodeType);
                Assert.Single(properties.GetAllChildren<MergeTreeBaseNode>(properties).Where(n => n.NodeType != NodeChangeType.None && !n.HasChildren()));
                firmware.OnlineValueSelected = true;
                mainSrc.OfflineValueSelected = true;

                editor.DoMerge();

                Assert.Equal("8.6.1", controller.FirmwareVersion);
                using (var reader = new StreamReader(store.GetExternalFilesRepository(controller).GetFile(MainSrc).OpenRead()))
                {
                    Assert.Equal("own version", reader.ReadToEnd());
                }
            }
        }

        /// <summary>
        /// The merge tree asked whether the merge tree model itself has children answers from its merge nodes, the same
        /// nodes it lists as that model's children.
        /// </summary>
        [Fact]
        public void MergeTreeModelAsParentHasNoChildrenWhileItHoldsNoNodes()
        {
            using (var model = new MergeTreeModel(null))
            {
                Assert.False(model.HasChildren(model));
                Assert.Empty(model.GetChildren(model).Cast<object>());
            }
        }

        private const string MainSrc = @"KRC\R1\Program\Main.src";

        private IDeviceController NewProject(IObjectStore store, string path, string firmwareVersion, string mainSrc)
        {
            store.Solution.New(path);
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var controller = store.CreateDomainObject<IDeviceController>("KRC1");
            controller.FirmwareVersion = firmwareVersion;
            cell.DeviceControllers.Add(controller);
            string file = Path.Combine(this.folder, Guid.NewGuid().ToString("N") + ".src");
            File.WriteAllText(file, mainSrc);
            CommandProvider.GetInstance(store).GetCommand<IAddExternalFileCommand>().Execute(controller, new ExternalFileManifest("File", "Copy", @"KRC:\R1\Program\Main.src", null, null, null), file, MainSrc);
            return controller;
        }
    }
}
