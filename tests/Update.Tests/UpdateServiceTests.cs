using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BelneVel.Update.Client;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.Update.Core;
using BelneVel.Update.Core.Credentials;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.MainWindow.ViewModel.ResultFileWriter;
using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.Utils;
using UpdateServiceStandIn;
using Xunit;

namespace Update.Tests
{
    public class UpdateServiceTests : IDisposable
    {
        /// <summary>
        /// The folder is unique per test instance; the constructor creates it and Dispose removes
        /// it with all its contents.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "update-svc-" + Guid.NewGuid().ToString("N"));
        private readonly StandInUpdateService service;
        private readonly string address;

        public UpdateServiceTests()
        {
            Directory.CreateDirectory(root);
            var port = FreePort();
            // One service runs per test instance, addressed over loopback at the chosen port;
            // Dispose stops it before the folder is deleted.
            service = new StandInUpdateService(port);
            address = $"http://127.0.0.1:{port}";
        }

        public void Dispose()
        {
            service.Dispose();
            Directory.Delete(root, true);
        }

        [Fact]
        public void RestUpdateService_UploadsPackage_FollowsJobToItsEnd_AndReadsResultFiles()
        {
            using (var client = new RestUpdateService(address, RefreshMode.Manual))
            {
                // In manual mode the connection state is only known after a refresh has reached
                // the service.
                client.Refresh();
                Assert.Equal(ConnectionState.Connected, client.ConnectionState);
                Assert.True(client.IsUploadAvailable());

                var instructions = new UpdateInstructionSet(new List<IUpdateInstruction>
                {
                    UpdateInstruction.CreateInstalledInstruction("ArcTech", "option", null,
                        new UpdatePackage("4.2", null, "kop", ChecksumType.None, null))
                });
                var job = client.StartUpdate(instructions);
                Assert.True(job.IsExecuting);
                Assert.Equal(UpdateJobActionState.WaitForMissingPackage, job.Actions.Single().State);

                var states = new List<UpdateJobState>();
                // The handler is subscribed only after the start, so the recorded sequence begins
                // with the states reached after the upload.
                job.StateChanged += (s, e) => states.Add(job.State);
                using (var package = new MemoryStream(Encoding.UTF8.GetBytes("kop content")))
                    job.UploadPackage("ArcTech", "4.2", "option", "kop", package);
                Assert.Equal("kop content", Encoding.UTF8.GetString(service.UploadedPackages["ArcTech"]));

                // The loop is bounded to ten refreshes, so a job that never ends fails the
                // assertions instead of looping.
                for (var i = 0; i < 10 && !job.HasFinished(); i++) client.Refresh();

                Assert.Equal(UpdateJobState.Succeeded, job.State);
                Assert.Equal<UpdateJobState>(new List<UpdateJobState> { UpdateJobState.DependencyCheck, UpdateJobState.Executing, UpdateJobState.Succeeded }, states);
                // Once the job has ended the client reports no active job.
                Assert.Null(client.GetActiveUpdateJob());
                var file = job.GetResultFiles().Single();
                using (var reader = new StreamReader(file.OpenRead()))
                    Assert.Equal("ArcTech 4.2: Succeeded", reader.ReadToEnd());
            }
        }

        [Fact]
        public void RestUpdateService_ReportsMissingJobsAndAnUnreachableServer()
        {
            using (var client = new RestUpdateService(address, RefreshMode.Manual))
            {
                // With no job started, asking for the active job returns null, while asking for an
                // unknown id throws.
                Assert.Null(client.GetActiveUpdateJob());
                Assert.Throws<UpdateJobNotFoundException>(() => client.GetUpdateJob("42"));
            }

            // A freshly chosen free port has nothing listening, so this client cannot reach a
            // server.
            using (var offline = new RestUpdateService($"http://127.0.0.1:{FreePort()}", RefreshMode.Manual))
            {
                // A direct query throws, whereas Refresh records the failure as a NoConnection
                // state.
                Assert.Throws<ServerNotFoundException>(() => offline.GetActiveUpdateJob());
                offline.Refresh();
                Assert.Equal(ConnectionState.NoConnection, offline.ConnectionState);
            }
        }

        [Fact]
        public void RolloutManager_RunsARolloutWithUpload_AndAnUnreachableTargetEndsInAnErrorState()
        {
            // The instruction names the package by the relative name ArcTech.kop, and the file is
            // written beside the instruction file in the same folder.
            File.WriteAllText(Path.Combine(root, "ArcTech.kop"), "kop content");
            var instructionFile = Path.Combine(root, "rollout.xml");
            new UpdateInstructionSet(new List<IUpdateInstruction>
            {
                UpdateInstruction.CreateInstalledInstruction("ArcTech", "option", null,
                    new UpdatePackage("4.2", "ArcTech.kop", "kop", ChecksumType.None, null))
            }).SaveAsXml(instructionFile);

            var persistence = new MemoryPersistence();
            using (var manager = new RolloutManager(persistence, new UpdateClientFactory()))
            {
                var reachable = new TargetConnectionInfo(address);
                var offline = new TargetConnectionInfo($"http://127.0.0.1:{FreePort()}");
                // Upload provisioning makes the rollout push the package file to each reachable
                // target.
                var settings = new RolloutSettings { PackageProvisioningMethod = BelneVel.Update.ClientUtils.PackageProvisionMethod.Upload };
                var rollout = manager.CreateRollout("Weekly", instructionFile, new[] { reachable, offline }, settings);
                // Creating the rollout already saves it to the persistence.
                Assert.Contains("Weekly", persistence.GetNames());

                rollout.Start();
                // Polls every 100 ms for up to 60 seconds; on timeout the loop just ends and the
                // assertions below report the failure.
                var deadline = DateTime.UtcNow.AddSeconds(60);
                while (rollout.IsRunning && DateTime.UtcNow < deadline) Thread.Sleep(100);

                var targets = rollout.GetTargets().ToDictionary(t => t.ConnectionInfo.Address);
                Assert.Equal(UpdateJobState.Succeeded, targets[reachable.Address].LastJobState);
                Assert.Equal(ErrorState.None, targets[reachable.Address].ErrorState);
                // The unreachable target records a Timeout error and never gets a job.
                Assert.Equal(ErrorState.Timeout, targets[offline.Address].ErrorState);
                Assert.Null(targets[offline.Address].UpdateJob);
                Assert.Equal("kop content", Encoding.UTF8.GetString(service.UploadedPackages["ArcTech"]));
                // The target without a job keeps the rollout open, so it falls back to Ready for another start.
                Assert.Equal(RolloutState.Ready, rollout.State);
            }
        }

        /// <summary>
        /// The update manager's rollout job, with the rollout folders the update manager keeps them in (197's
        /// FolderRolloutPersistence): a rollout of two packages to two controllers with credentials under a password is
        /// cloned (only with that password), the clone runs to its end on both (each controller gets both packages uploaded)
        /// and a job's result file is written to the result folder; the original, started and cancelled, has its jobs
        /// cancelled on both controllers.
        /// </summary>
        [Fact]
        public void RolloutManager_ClonesAndRunsARolloutOfTwoPackagesToTwoTargets_AndCancelsTheOriginal()
        {
            // Distinct contents for each package let the checks tell which file each controller
            // received.
            File.WriteAllText(Path.Combine(root, "ArcTech.kop"), "arc");
            File.WriteAllText(Path.Combine(root, "GripperTech.kop"), "gripper");
            var instructionFile = Path.Combine(root, "two.xml");
            new UpdateInstructionSet(new List<IUpdateInstruction>
            {
                UpdateInstruction.CreateInstalledInstruction("ArcTech", "option", null, new UpdatePackage("4.2", "ArcTech.kop", "kop", ChecksumType.None, null)),
                UpdateInstruction.CreateInstalledInstruction("GripperTech", "option", null, new UpdatePackage("3.1", "GripperTech.kop", "kop", ChecksumType.None, null))
            }).SaveAsXml(instructionFile);

            var secondPort = FreePort();
            var rollouts = Path.Combine(root, "Rollouts");
            using (var second = new StandInUpdateService(secondPort))
            using (var manager = new RolloutManager(new FolderRolloutPersistence(rollouts), new UpdateClientFactory()))
            {
                // Only the first target carries credentials, and its password must stay out of the
                // stored files.
                var targets = new[] { new TargetConnectionInfo(address) { Username = "operator", Password = "op-pw" }, new TargetConnectionInfo($"http://127.0.0.1:{secondPort}") };
                var settings = new RolloutSettings
                {
                    PackageProvisioningMethod = BelneVel.Update.ClientUtils.PackageProvisionMethod.Upload, Password = "secret",
                    DownloadCredentials = new ICredential[] { new Credential(AuthenticationTypes.BasicAuthentication, "http://127.0.0.1/", "dl", "dl-pw") }
                };
                var original = manager.CreateRollout("Weekly", instructionFile, targets, settings);
                // Both files the folder persistence writes for Weekly are read as text to check
                // that neither password appears in them.
                var stored = File.ReadAllText(Path.Combine(rollouts, "Weekly", "RolloutInfo.xml")) + File.ReadAllText(Path.Combine(rollouts, "Weekly", "Targets.xml"));
                Assert.DoesNotContain("op-pw", stored);
                Assert.DoesNotContain("dl-pw", stored);
                // Cloning needs the rollout's password; a wrong one throws before any clone
                // exists.
                Assert.Throws<InvalidPasswordException>(() => manager.CloneRollout("Weekly", "wrong"));

                IRollout clone;
                // The template is named Weekly1 and carries the passwords recovered with the right
                // password; it is disposed once Create has built the runnable clone.
                using (var template = manager.CloneRollout("Weekly", "secret"))
                {
                    Assert.Equal("Weekly1", template.Name);
                    Assert.Equal(2, template.TargetConnectionInfos.Count);
                    Assert.Equal("op-pw", template.TargetConnectionInfos.Single(t => t.Address == address).Password);
                    Assert.Equal("dl-pw", template.Settings.DownloadCredentials.Single().Password);
                    clone = template.Create();
                }

                clone.Start();
                var deadline = DateTime.UtcNow.AddSeconds(60);
                while (clone.IsRunning && DateTime.UtcNow < deadline) Thread.Sleep(100);
                // The failure message lists each target's last job state and whether its job is
                // still active, to show where the run stalled.
                Assert.False(clone.IsRunning, string.Join("; ", clone.GetTargets().Select(t => $"{t.ConnectionInfo.Address}: {t.LastJobState}, job active {t.UpdateJob?.IsActive}")));
                Assert.Equal(2, clone.GetTargets().Count);
                Assert.All(clone.GetTargets(), t => Assert.Equal(UpdateJobState.Succeeded, t.LastJobState));
                foreach (var uploaded in new[] { service.UploadedPackages, second.UploadedPackages })
                    Assert.Equal(new[] { "arc", "gripper" }, new[] { "ArcTech", "GripperTech" }.Select(p => Encoding.UTF8.GetString(uploaded[p])));

                // A result file opened in the job list is written to the result folder (as OpenFileCommand does before
                // handing it to the associated program).
                var done = clone.GetTargets().First();
                // The rollout ends on the job's Succeeded event, which the client raises before it takes the job's
                // IsActive from the same answer (RestUpdateService.RefreshUpdateJob); result files are read once inactive.
                deadline = DateTime.UtcNow.AddSeconds(10);
                while (done.UpdateJob.IsActive && DateTime.UtcNow < deadline) Thread.Sleep(20);
                // The writer's strategy and the job view model both point at a ResultFolder on the
                // root, so the written path is predictable.
                var writer = new ResultFileWriter(new FileStreamFactory(), new FileProxy(), new DirectoryProxy()) { ResultWriterStrategy = new ResultFolder(root) };
                var jobView = new UpdateManagerJobViewModel(done.UpdateJob, done.UpdateClient, writer, new ResultFolder(root));
                jobView.Refresh();
                var resultFile = jobView.ResultFiles.First();
                // The writer takes a MemoryStream, so the result stream is cast to one.
                var written = writer.WriteToFile((MemoryStream)resultFile.ResultFile.OpenRead(), resultFile.Name);
                // Because the strategy returns the root, the file lands directly in it under the
                // result file's name.
                Assert.Equal(Path.Combine(root, resultFile.Name), written);
                Assert.NotEmpty(File.ReadAllText(written));

                original.Start();
                deadline = DateTime.UtcNow.AddSeconds(30);
                while (original.GetTargets().Any(t => t.UpdateJob == null) && DateTime.UtcNow < deadline) Thread.Sleep(50);
                original.Cancel();
                deadline = DateTime.UtcNow.AddSeconds(60);
                while (original.IsRunning && DateTime.UtcNow < deadline) Thread.Sleep(100);
                Assert.False(original.IsRunning);
                // Every job was cancelled on its controller, so no target succeeded: the rollout ends failed.
                Assert.All(original.GetTargets(), t => Assert.Equal(UpdateJobState.Cancelled, t.LastJobState));
                Assert.Equal(RolloutState.Failed, original.State);
            }
        }

        /// <summary>
        /// Result writer strategy that always returns the one folder it was created with.
        /// </summary>
        private sealed class ResultFolder : IResultWriterStrategy
        {
            private readonly string path;

            public ResultFolder(string path) => this.path = path;

            public string SubFolderName { get; set; }

            public string GetPath() => path;
        }

        private static int FreePort()
        {
            // Port 0 makes the system pick a free loopback port, which is released again for the
            // caller to bind.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// In-memory rollout persistence keyed by rollout name, so the manager's saves can be
        /// inspected without touching disk.
        /// </summary>
        private sealed class MemoryPersistence : IRolloutPersistence
        {
            private readonly Dictionary<string, RolloutData> rollouts = new Dictionary<string, RolloutData>();

            public IEnumerable<string> GetNames() => rollouts.Keys.ToList();

            /// <summary>
            /// The overloads without options use the default options, and the ones with options
            /// ignore them.
            /// </summary>
            public RolloutData Load(string name) => Load(name, Options.GetDefault());

            /// <summary>
            /// An unknown name returns null instead of throwing.
            /// </summary>
            public RolloutData Load(string name, Options options) => rollouts.TryGetValue(name, out var data) ? data : null;

            public void Save(IRollout rollout) => Save(rollout, Options.GetDefault());

            /// <summary>
            /// Saving under an existing name replaces the entry; each target is reduced to its
            /// connection, job ids, last job state, error state and schedule state.
            /// </summary>
            public void Save(IRollout rollout, Options options) => rollouts[rollout.Name] = new RolloutData
            {
                Id = rollout.Id, Name = rollout.Name, InstructionFile = rollout.InstructionFile, Settings = rollout.Settings,
                State = rollout.State,
                Targets = rollout.GetTargets().Select(t => new RolloutTargetData
                {
                    ConnectionInfo = t.ConnectionInfo, JobIds = t.Jobs.Keys.ToList(), LastJobState = t.LastJobState,
                    ErrorState = t.ErrorState, ScheduleState = t.ScheduleState
                }).ToList()
            };

            public void Delete(IRollout rollout) => Delete(rollout.Name);

            /// <summary>
            /// Removing a name that is absent leaves the store unchanged.
            /// </summary>
            public void Delete(string name) => rollouts.Remove(name);
        }
    }
}
