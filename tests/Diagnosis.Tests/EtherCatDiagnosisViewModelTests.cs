using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BelneVel.DiagnosisData;
using BelneVel.EtherCatDiagnosis.ViewModel;
using Diagnose;
using Xunit;
using StandIn = DiagnosisServiceStandIn.DiagnosisServiceStandIn;

namespace Diagnosis.Tests
{
    public class EtherCatDiagnosisViewModelTests
    {
        /// <summary>
        /// The diagnosis of the selected master arrives in the view model: the master with its two slaves, the
        /// second one with its error; the log filter keeps only the messages of the chosen level. The server was asked
        /// for the selected master's bus in the name of the user.
        /// </summary>
        [Fact]
        public void SelectedMaster_BringsDeviceTreeAndLogIntoTheViewModel()
        {
            var port = DiagnosisClientTests.FreePort();
            using (var server = new StandIn(DiagnosisClientTests.TwoDevices()))
            {
                server.Start(port);
                using (var model = new EtherCatDiagnosisViewModel("127.0.0.1", new Dictionary<MasterInstanceId, string> { { MasterInstanceId.ControllerBus, port.ToString() } }, "en"))
                {
                    var deadline = DateTime.Now.AddSeconds(30);
                    while (model.Devices.Count == 0 && DateTime.Now < deadline) Thread.Sleep(50);

                    var master = Assert.Single(model.Devices);
                    var slaves = master.Devices.ToList();
                    Assert.Equal(new[] { "Coupler", "IO module" }, slaves.Select(d => d.DeviceName));
                    Assert.Equal(new[] { false, true }, slaves.Select(d => d.HasErrors));
                    Assert.Equal("Bus cycle overrun", Assert.Single(model.FilteredLogs).Text);

                    model.SelectedErrorLevelFilter = model.ErrorLevelFilters.Single(f => f.ErrorLevelEnum == ErrorLevel.Error);
                    Assert.Empty(model.FilteredLogs);

                    model.SelectedItemChange(slaves[1]);
                    Assert.True(model.IsTabControlVisible && slaves[1].IsSelected);

                    Assert.True(server.Requests.TryDequeue(out var request));
                    Assert.Equal(DiagnoseRequest.Types.BusType.Bus, request.Item1.Bustype);
                    Assert.Equal(Environment.UserName, request.Item1.Username);
                }
            }
        }
    }
}
