/*
 * Starts the shell with the object store UI and saves an empty project so that it enters the
 * recent files list. The list's command is then wrapped in the workspace-aware recent files
 * command, using a fake workspace manager whose answers can be changed in place. Before the
 * framework starts, the application paths are set through a non-public static initializer. In a
 * finally block they are reset to null, so later tests in the same process do not see these paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Configuration;
using System.Reflection;
using BelneVel.AFApplicationCore;
using BelneVel.BrisaLio.Commands;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.StandardUI;
using Syritia.UIFramework;
using Xunit;

namespace Shell.Tests
{
    public class RecentFilesTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "RecentFiles" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The recent files list as BrisaLio builds it over the object store UI's File.RecentFileCollection (the
        /// shell's configuration starts both): a saved project is listed as File.Recent0 while the programming
        /// workspace is active; in another workspace the list is empty and the command is disabled.
        /// </summary>
        [Fact]
        public void SavedProjectIsListedInTheProgrammingWorkspaceOnly()
        {
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore", "ObjectStoreUI");
            StandardUIFramework.GetMainForm();
            // The application's paths from its configuration, as the application core sets them at start.
            MethodInfo initializePaths = typeof(ApplicationPaths).GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Static);
            // Opens the generated configuration file as an exe configuration, which is the form
            // the path service is created from.
            var appConfig = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = config }, ConfigurationUserLevel.None);
            initializePaths.Invoke(null, new object[] { ApplicationPathService.Create(appConfig) });
            try
            {
                this.ListRecentFiles(config);
            }
            finally
            {
                // Passing null clears the static paths again, even when the listing throws.
                initializePaths.Invoke(null, new object[] { null });
            }
        }

        private void ListRecentFiles(string config)
        {
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Init();
                var store = framework.GetService<IObjectStore>();
                string project = Path.Combine(this.folder, "Cell.wvs");
                store.Solution.New(project);
                // The project is saved, not only created, before the list is read.
                store.Solution.Save();
                var commands = framework.GetService<ISyritiaCommandManager>();
                var original = (CollectionCommand)commands.GetCommandInfo("File.RecentFileCollection").Command;
                // The recorder is given this dictionary by reference, with keys named after the
                // property getters. Changing an entry later changes what the fake workspace
                // reports, without building a new fake.
                var workspace = new Dictionary<string, object> { ["get_SystemName"] = "WorkspaceProgramming" };
                var workspaces = new CallRecorder<IWorkspaceManagement>(new Dictionary<string, object>
                {
                    ["get_ActiveWorkspace"] = new CallRecorder<IWorkspace>(workspace).Instance,
                });
                // Wraps the original collection command. Its sub-commands and state are read again
                // on each access, so they follow the workspace reported at that moment.
                var recent = new LandaliaRecentFilesCollectionCommand(workspaces.Instance, original);

                // File.Recent0 is the first entry. Single also proves that it is the only entry
                // with that system name.
                var entry = recent.SubCommandInfos.Cast<CommandInfo>().Single(x => x.SystemName == "File.Recent0");
                Assert.Contains("Cell.wvs", entry.DisplayName);

                // Only the fake's answer changes; the same command object is queried again.
                workspace["get_SystemName"] = "WorkspaceConfiguration";
                Assert.Empty(recent.SubCommandInfos);
                Assert.Equal(CommandStates.Disabled, recent.GetCommandState(null));
            }
        }
    }
}
