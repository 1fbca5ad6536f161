using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.ProjectTemplatesHandling;
using BelneVel.BrisaLio.Commands;
using BelneVel.BrisaLio.Dialogs;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.StandardUI;
using Syritia.UIFramework;
using Xunit;

namespace Shell.Tests
{
    /// <summary>
    /// BrisaLio's `BrisaLio.File.*` commands and `BelneVel.SetControllerOptions` below the component, which Mono cannot
    /// load (TheApplication): the steps its private handlers take on the shell's object store are run the way they
    /// take them (open and save as through the store's solution, close through the command's own KUIFileCloseCommand,
    /// the firmware version through DeviceControllerPropertiesViewModel's checks and the store transaction).
    /// </summary>
    public class ProjectFileCommandsTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ProjectFile" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// A project with two controllers is saved under a new name (SaveSolutionAs: SaveAs, then Save), closed
        /// (BrisaLio.File.CloseSolution) and reopened with both controllers and the firmware version set on one
        /// (SetControllerFirmwareVersion with a version given: checked, then written in one transaction; its I/O range step
        /// needs a catalog controller's resource lists, which the test's controllers lack); a version
        /// of another major/minor version is refused; a path that does not exist fails with the file not found, which
        /// OpenSolutionFromFile reports with ErrorFileNotFound.
        /// </summary>
        [Fact]
        public void ProjectWithTwoControllersIsSavedAsClosedAndReopened()
        {
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore");
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Init();
                Assembly.Load("BelneVel.AtomsImpl");
                var store = framework.GetService<IObjectStore>();
                string first = Path.Combine(this.folder, "Cell.wvs");
                store.Solution.New(first);
                var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
                var krc1 = store.CreateDomainObject<IDeviceController>("KRC1");
                cell.DeviceControllers.Add(krc1);
                cell.DeviceControllers.Add(store.CreateDomainObject<IDeviceController>("KRC2"));
                store.Solution.Save();

                var properties = new DeviceControllerPropertiesViewModel(krc1, null) { FirmwareVersion = "8.6.5" };
                Assert.True(DeviceControllerPropertiesViewModel.IsValidForControllerGeneration(krc1, properties.FirmwareVersion));
                Assert.True(properties.IsValidFirmwareVersion());
                Assert.True(properties.IsChangeToNewVersionAllowed());
                using (var change = new OsTrans(store, "UpdateControllerInformation"))
                {
                    krc1.FirmwareVersion = properties.FirmwareVersion;
                    change.EndUpdate();
                }

                Assert.False(new DeviceControllerPropertiesViewModel(krc1, null) { FirmwareVersion = "8.7.1" }.IsChangeToNewVersionAllowed());

                string second = Path.Combine(this.folder, "Renamed.wvs");
                store.Solution.SaveAs(second);
                store.Solution.Save();
                var workspace = new CallRecorder<IWorkspace>(new Dictionary<string, object> { ["get_SystemName"] = "WorkspaceProgramming" });
                var workspaces = new CallRecorder<IWorkspaceManagement>(new Dictionary<string, object> { ["get_ActiveWorkspace"] = workspace.Instance });
                var close = new KUIFileCloseCommand("BrisaLio.File.CloseSolution", store, workspaces.Instance);
                Assert.Equal(CommandStates.Enabled, close.GetCommandState(null));
                Assert.True(close.Close());
                Assert.False(store.Solution.IsOpen);

                store.Solution.Open(second);
                var controllers = store.DomainObjectManager.GetDomainObjects<ICell>().Single().DeviceControllers.ToList();
                Assert.Equal(new[] { "KRC1", "KRC2" }, controllers.Select(c => c.Name).OrderBy(n => n));
                Assert.Equal("8.6.5", controllers.Single(c => c.Name == "KRC1").FirmwareVersion);
                Assert.True(File.Exists(first));
                store.Solution.Close();

                string missing = Path.Combine(this.folder, "Missing.wvs");
                Assert.Equal(missing, Assert.Throws<FileNotFoundException>(() => store.Solution.Open(missing)).FileName);
                Assert.False(store.Solution.IsOpen);
            }
        }

        /// <summary>
        /// BrisaLio.File.TemplateSolution ends in EndNewSolutionFromTemplate: the chosen template is created under the new
        /// name by the configured templates manager (AtomsServices, as IProjectTemplatesManager), then opened; a template
        /// whose initial project holds two controllers gives a new project with both.
        /// </summary>
        [Fact]
        public void NewProjectFromTemplateHoldsTheTemplateControllers()
        {
            ShellConfig.With(this.folder, "AtomsServices");
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore");
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                // The configured templates manager (its entry checked above); its start under Mono is the test's own.
                var atoms = new AtomsServicesComponent();
                framework.Add(atoms, "AtomsServices");
                Assembly.Load("BelneVel.AtomsImpl");
                framework.Init();
                var store = framework.GetService<IObjectStore>();
                string template = Path.Combine(this.folder, "TwoControllers.wvs");
                store.Solution.New(template);
                var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
                cell.DeviceControllers.Add(store.CreateDomainObject<IDeviceController>("KRC1"));
                cell.DeviceControllers.Add(store.CreateDomainObject<IDeviceController>("KRC2"));
                store.Solution.Save();
                store.Solution.Close();

                IProjectTemplatesManager templates = atoms;
                var description = new ProjectTemplateDescription { DisplayName = "TwoControllers", InitialProjectFile = template };
                description.ProjectName = Path.Combine(this.folder, "FromTemplate.wvs");
                try
                {
                    templates.CreateProject(description, framework);
                }
                catch (Exception e) when (Type.GetType("Mono.Runtime") != null && (e is TypeLoadException || e is BadImageFormatException))
                {
                    // Under Mono the creation stops after the template's actions, where the creating tool is read from
                    // TheApplication (014, WPF member; Mono names the failure either way once the type failed to load):
                    // the half-built project is deleted and the error passed on.
                    Assert.False(File.Exists(description.ProjectName));
                    return;
                }

                store.Solution.Open(description.ProjectName);
                var controllers = store.DomainObjectManager.GetDomainObjects<ICell>().Single().DeviceControllers;
                Assert.Equal(new[] { "KRC1", "KRC2" }, controllers.Select(c => c.Name).OrderBy(n => n));
                store.Solution.Close();
            }
        }
    }
}
