using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BelneVel.Controls.MessageBox;
using BelneVel.Update.Client;
using BelneVel.Update.ClientUtils;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.Update.Core;
using BelneVel.UpdateManager;
using BelneVel.UpdateManager.Commands.RolloutManager;
using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;
using Shell.Tests;
using Syritia.Components;
using UpdateServiceStandIn;
using Xunit;

namespace Update.Tests
{
    /// <summary>
    /// The Update Manager's rollout management dialog (WPF) followed through its view models: the stored rollouts
    /// as the component's persistence lists them, one opened and edited, then two edited together.
    /// </summary>
    public class RolloutManagementTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own uniquely named temporary folder; xUnit creates one
        /// instance per test and disposes it afterwards.
        /// </summary>
        private readonly string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "rollout-mgmt-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            // The recursive delete removes the bundle, the rollout folders and anything the
            // persistence wrote beneath the root.
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Two stored rollouts are listed read-only; opened, one takes a new parallelism (saved into its rollout folder),
        /// refuses one above the limit and takes it back on cancel; both selected together show the parallelism they
        /// do not share as empty, and a provisioning method set for both is saved into each, their parallelism kept.
        /// </summary>
        [Fact]
        public void StoredRolloutsAreEditedAloneAndTogether()
        {
            var bundles = Directory.CreateDirectory(Path.Combine(root, "UpdateBundles")).FullName;
            // The bundle sits under the shared root so the persistence, rooted there, can offer it
            // as the rollout's selected bundle.
            var bundle = Path.Combine(bundles, "Weekly.xml");
            new UpdateInstructionSet(new List<IUpdateInstruction>
            {
                UpdateInstruction.CreateInstalledInstruction("ArcTech", "option", null, new UpdatePackage("4.2", "ArcTech.kop", "kop", ChecksumType.None, null))
            }).SaveAsXml(bundle);
            var persistence = NewPersistence();
            var rollouts = Path.Combine(root, "Rollouts");
            var port = FreePort();
            using (var service = new StandInUpdateService(port))
            using (var manager = new RolloutManager(new FolderRolloutPersistence(rollouts), new UpdateClientFactory()))
            {
                var targets = new[] { new TargetConnectionInfo($"http://127.0.0.1:{port}") };
                // Weekly and Daily differ in parallelism (4 and 10) but share the bundle and
                // provisioning method, which the combined edit relies on.
                manager.CreateRollout("Weekly", bundle, targets, new RolloutSettings { MaximumDegreeOfParallelism = 4, PackageProvisioningMethod = PackageProvisionMethod.Automatic });
                manager.CreateRollout("Daily", bundle, targets, new RolloutSettings { MaximumDegreeOfParallelism = 10, PackageProvisioningMethod = PackageProvisionMethod.Automatic });

                var selected = new ObservableCollection<IRolloutSettingsViewModel>();
                var management = new CallRecorder<IRolloutManagementViewModel>(new Dictionary<string, object> { ["get_SelectedRollouts"] = selected }).Instance;
                var factory = new RolloutSettingsViewModelFactory(
                    persistence,
                    manager,
                    new CallRecorder<IImportDistributionDialog>().Instance,
                    new CallRecorder<ILandaliaMessageBoxLauncher>().Instance,
                    new CallRecorder<IExportRolloutCommandFactory>().Instance);
                // Entries are keyed by rollout name; each Key holds the stored rollout data and
                // each Value a flag that is passed on to the factory.
                var stored = persistence.GetRolloutDatas().ToDictionary(r => r.Key.Name);
                Assert.Equal(new[] { "Daily", "Weekly" }, stored.Keys.OrderBy(n => n));
                Assert.False(stored["Weekly"].Value);

                var weekly = factory.Create(stored["Weekly"].Key, management, stored["Weekly"].Value, EditMode.ReadOnly);
                Assert.False(weekly.CanEditRolloutSettings);
                Assert.Equal(bundle, weekly.SelectedBundle.FullName);
                // The view model becomes editable once it is handed the manager's live rollout,
                // while the name stays fixed.
                weekly.ChangeToEditMode(manager.GetRollout("Weekly"));
                Assert.True(weekly.CanEditRolloutSettings);
                Assert.False(weekly.CanEditName);
                Assert.False(weekly.IsSaveNeeded());
                weekly.MaximumDegreeOfParallelism = 6;
                Assert.True(weekly.CanSave());
                weekly.SaveCommand.Execute(null);
                // A fresh persistence reads the folder from disk, so the check sees what was
                // saved, not state held in memory.
                Assert.Equal(6, new FolderRolloutPersistence(rollouts).Load("Weekly").Settings.MaximumDegreeOfParallelism);
                // 51 makes CanSave false where 6 was accepted; cancelling then restores the last
                // saved 6, not the typed 51.
                weekly.MaximumDegreeOfParallelism = 51;
                Assert.False(weekly.CanSave());
                weekly.CancelCommand.Execute(null);
                Assert.Equal(6, weekly.MaximumDegreeOfParallelism);

                // Created without the stored flag, Daily is put into edit mode like Weekly before
                // both join the selection.
                var daily = factory.Create(stored["Daily"].Key, management, EditMode.ReadOnly);
                daily.ChangeToEditMode(manager.GetRollout("Daily"));
                selected.Add(weekly);
                selected.Add(daily);
                // The aggregator starts from empty rollout data and the values the two rollouts
                // share; null in the parallelism position leaves that field empty because 6 and 10
                // differ.
                var together = factory.CreateAggregatorViewModel(
                    new RolloutDataExtended { Name = string.Empty, InstructionFile = bundle, Settings = new RolloutSettings() },
                    management,
                    new CommonRolloutSettingValues(PackageProvisionMethod.Automatic, bundle, null),
                    EditMode.MultiSelectEdit);
                Assert.Null(together.MaximumDegreeOfParallelism);
                Assert.False(together.IsSaveNeeded());
                // Changing only the provisioning method makes a save needed.
                together.SelectedProvisioningMethod = PackageProvisionMethod.Upload;
                Assert.True(together.CanSave());
                together.SaveCommand.Execute(null);
                Assert.All(new[] { "Weekly", "Daily" }, n => Assert.Equal(PackageProvisionMethod.Upload, manager.GetRollout(n).Settings.PackageProvisioningMethod));
                // Both rollouts keep their own parallelism on disk, so the combined save wrote
                // only the changed setting.
                Assert.Equal(new[] { 6, 10 }, new[] { "Weekly", "Daily" }.Select(n => new FolderRolloutPersistence(rollouts).Load(n).Settings.MaximumDegreeOfParallelism));
            }
        }

        /// <summary>The component's persistence over its rollout and bundle folders under the user data folder.</summary>
        private IUpdateManagerPersistence NewPersistence()
        {
            // ContainsPath false and GetPath returning the root make every directory type resolve
            // beneath the temporary root.
            var paths = new CallRecorder<ISyritiaApplicationPathService>(new Dictionary<string, object> { ["ContainsPath"] = false, ["GetPath"] = root }).Instance;
            var assembly = typeof(IUpdateManagerPersistence).Assembly;
            // Each directory type is created by full name from the persistence assembly, with the
            // same recorded path service passed to its constructor.
            object Directory(string type) => Activator.CreateInstance(assembly.GetType("BelneVel.UpdateManager.Persistence." + type), paths);
            // The flat-folder persistence is built over the three directories in rollout, targets,
            // bundle order.
            return (IUpdateManagerPersistence)Activator.CreateInstance(
                assembly.GetType("BelneVel.UpdateManager.Persistence.FlatFolderPersistence"),
                Directory("RolloutDirectory"),
                Directory("TargetsDirectory"),
                Directory("BundleDirectory"));
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
