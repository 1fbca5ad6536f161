using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BelneVel.Update.Client;
using BelneVel.Update.Core;
using BelneVel.Update.UiBase.ViewModels;
using UpdateServiceStandIn;
using Xunit;

namespace Update.Tests
{
    public class UpdateJobViewModelTests
    {
        /// <summary>
        /// The update manager's job view (258's view model under 197's job list): a job followed on the controller
        /// reports its state changes, and once it has ended its result files are listed.
        /// </summary>
        [Fact]
        public void UpdateJobViewModel_FollowsAJobToItsEnd_AndListsItsResultFilesOnce()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using (new StandInUpdateService(port))
            using (var client = new RestUpdateService($"http://127.0.0.1:{port}", RefreshMode.Manual))
            {
                var job = client.StartUpdate(new UpdateInstructionSet(new List<IUpdateInstruction>
                {
                    UpdateInstruction.CreateInstalledInstruction("ArcTech", "option", null,
                        new UpdatePackage("4.2", "http://127.0.0.1/ArcTech.kop", "kop", ChecksumType.None, null))
                }));
                var viewModel = new UpdateJobViewModel(job, client);
                var changes = new List<string>();
                viewModel.PropertyChanged += (s, e) => changes.Add(e.PropertyName);

                viewModel.Refresh();
                // Before any client refresh the job has not ended, so no result files are listed
                // yet.
                Assert.Empty(viewModel.ResultFiles);

                // In manual mode the job advances only when the client refreshes; this allows up
                // to ten rounds, stopping as soon as the job has finished.
                for (var i = 0; i < 10 && !job.HasFinished(); i++) client.Refresh();
                // Two refreshes after the end, with only one result.log expected, show that a
                // second refresh does not list the files again.
                viewModel.Refresh();
                viewModel.Refresh();

                Assert.Equal(UpdateJobState.Succeeded, viewModel.State);
                Assert.Contains("State", changes);
                Assert.Equal(new[] { "result.log" }, viewModel.ResultFiles.Select(f => f.Name));
            }
        }
    }
}
