/*
 * Drives the gRPC diagnosis clients against a local diagnosis service on a free loopback port, or
 * against no server at all. TwoDevices builds a protobuf result for a master with two slaves, and
 * AssertTwoDevices checks how the clients map that result into EcDeviceInfo objects. Client events
 * fire on other threads, so every fact stores results in captured variables or a concurrent queue
 * and waits on a ManualResetEventSlim before asserting. The reactive client is started in two
 * steps: StartListener opens its streams, then Start sends the diagnosis request.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BelneVel.DiagnosisClientGRPC;
using BelneVel.DiagnosisData;
using BelneVel.DiagnosisData.Interfaces;
using Diagnose;
using Xunit;
using StandIn = DiagnosisServiceStandIn.DiagnosisServiceStandIn;

namespace Diagnosis.Tests
{
    public class DiagnosisClientTests
    {
        /// <summary>
        /// This caps every event wait, so a missing event fails an assertion instead of blocking
        /// the run.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Binding to port 0 lets the operating system choose an unused port. The listener is
        /// stopped at once, so the number can be given to a server or left empty to make
        /// connections fail.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>A master with two slaves; the second reports a lost link.</summary>
        internal static DiagnoseCombineResult TwoDevices()
        {
            // The product code 3000000000 exceeds int.MaxValue, so the unchecked cast stores
            // -1294967296 (3000000000 - 4294967296) in the int field. AssertTwoDevices expects
            // 3000000000u back, so the mapping must read those bits as unsigned. PortsConnections
            // maps port numbers to the names of neighbouring devices.
            var coupler = new DiagnoseResult
            {
                DeviceName = "Coupler", ID = 1001, SlaveId = 1, DevConfigStatus = DiagnoseResult.Types.DeviceConfiguredStatus.ConfiguredOnline,
                DeviceErrorStatus = DiagnoseResult.Types.DeviceErrorStatus.ErrorStatusOk,
                DeviceDetail = new DeviceDetail
                {
                    DeviceName = "Coupler", Vendor = "Vendor A", ProductCode = unchecked((int)3000000000u), Address = 1001,
                    DeviceEtherCatState = DeviceDetail.Types.DeviceEtherCatState.Operational,
                    PortsConnections = { { 0, "Master" }, { 1, "IO module" } }
                }
            };
            coupler.Connections.Add(0);
            // The module has no vendor or product code and is in Preoperational state, which the
            // mapping reports as an EtherCAT error. The Operational coupler reports none.
            var module = new DiagnoseResult
            {
                DeviceName = "IO module", ID = 1002, SlaveId = 2, DevConfigStatus = DiagnoseResult.Types.DeviceConfiguredStatus.ConfiguredOnline,
                DeviceErrorStatus = DiagnoseResult.Types.DeviceErrorStatus.ErrorStatusWrong,
                DeviceDetail = new DeviceDetail { DeviceName = "IO module", Address = 1002, DeviceEtherCatState = DeviceDetail.Types.DeviceEtherCatState.Preoperational },
                Errors = { new ErrorMesage { ErrorLevel = ErrorMesage.Types.ErrorLevel.Error, ResultLevel = ErrorMesage.Types.ErrorLevel.Error, Text = "Link lost on port 0" } }
            };
            // Besides the device tree, the combined result carries a Running entry and a Warning
            // entry. The reactive streaming test removes the Running entry before serving the
            // data.
            return new DiagnoseCombineResult
            {
                Diagnose = new DiagnoseResult { DeviceName = "Master", Devices = { coupler, module } },
                Errors =
                {
                    new ErrorMesage { ErrorLevel = ErrorMesage.Types.ErrorLevel.Running, Text = "Diagnosis running" },
                    new ErrorMesage { ErrorLevel = ErrorMesage.Types.ErrorLevel.Warning, ResultLevel = ErrorMesage.Types.ErrorLevel.Warning, Text = "Bus cycle overrun" }
                }
            };
        }

        private static void AssertTwoDevices(IEcDeviceInfo master)
        {
            Assert.Equal("Master", master.DeviceName);
            // The top node has no DeviceDetail. Its children are cast to EcDeviceInfo to reach ID
            // and the status fields.
            Assert.Null(master.DeviceDetail);
            var devices = master.Devices.Cast<EcDeviceInfo>().ToList();
            Assert.Equal(new[] { "Coupler", "IO module" }, devices.Select(d => d.DeviceName));

            var coupler = devices[0];
            // The int ID from the protobuf message comes back as a ushort.
            Assert.Equal((ushort)1001, coupler.ID);
            Assert.Equal(EcDeviceConstants.DeviceConfiguredStatus.ConfiguredOnline, coupler.DevConfigStatus);
            Assert.Equal(EcDeviceConstants.DeviceErrorStatus.Ok, coupler.DevErrorStatus);
            Assert.False(coupler.HasErrors);
            var detail = (EcSlaveDeviceDetail)coupler.DeviceDetail;
            Assert.Equal(3000000000u, detail.ProductCode);
            Assert.Equal("Vendor A", detail.Vendor);
            Assert.False(detail.HasEtherCatError);
            // PortsConnections is indexed by port number, not by position.
            Assert.Equal("IO module", detail.PortsConnections[1]);

            var module = devices[1];
            Assert.True(module.HasErrors);
            Assert.Equal("Link lost on port 0", module.Errors.Single().Text);
            // The Error-level result raises the reported Wrong to Error.
            Assert.Equal(EcDeviceConstants.DeviceErrorStatus.Error, module.DevErrorStatus);
            Assert.True(((EcSlaveDeviceDetail)module.DeviceDetail).HasEtherCatError);
        }

        [Fact]
        public void Start_WithoutServer_ReportsServerNotFound()
        {
            // Nothing listens on the chosen port, so the request fails and the failure is reported
            // through ELog.
            var client = new DiagnosisClient("127.0.0.1", new Dictionary<MasterInstanceId, string> { { MasterInstanceId.Bus, FreePort().ToString() } }, null);
            IMessage error = null;
            var done = new ManualResetEventSlim();
            client.ELog += m => { error = m; done.Set(); };

            // The listener and the request are both started, as in normal use. The failure arrives
            // on ELog as a GrpcServiceError with a fixed text.
            client.StartListener(MasterInstanceId.Bus, "en", new ProcessData());
            client.Start(MasterInstanceId.Bus, "Controller bus", "operator", "en", new ProcessData());

            Assert.True(done.Wait(Wait));
            Assert.IsType<GrpcServiceError>(error);
            Assert.Equal("GRPC Server not found", error.Text);
        }

        [Fact]
        public void ReactiveClient_StreamsDeviceTreeAndLogAfterSubscribing()
        {
            var port = FreePort();
            var data = TwoDevices();
            // The log stream carries no Running entries.
            data.Errors.RemoveAt(0);
            // Disposing the server at the end of the block stops it even when an assertion fails.
            using (var server = new StandIn(data))
            {
                server.Start(port);
                var client = new DiagnosisReactiveClient("127.0.0.1", new Dictionary<MasterInstanceId, string> { { MasterInstanceId.Bus, port.ToString() } });
                var log = new ConcurrentQueue<IMessage>();
                var logged = new ManualResetEventSlim();
                IEcDeviceInfo received = null;
                var done = new ManualResetEventSlim();
                client.ELog += m => { log.Enqueue(m); logged.Set(); };
                // The handler ignores null info, so only a delivered device tree sets done.
                client.EDiagnosisInformation += (info, data) => { if (info != null) { received = info; done.Set(); } };

                // With the server running, StartListener returns true.
                Assert.True(client.StartListener(MasterInstanceId.Bus, "en", new ProcessData()));
                client.Start(MasterInstanceId.Bus, "Controller bus", "operator", "en", new ProcessData());

                Assert.True(done.Wait(Wait));
                AssertTwoDevices(received);
                Assert.True(logged.Wait(Wait));
                // Assert.Single shows the warning arrives once and no other log entry appears.
                var entry = Assert.Single(log);
                Assert.IsType<EcDeviceError>(entry);
                Assert.Equal("Bus cycle overrun", entry.Text);
                // The warning's ResultLevel carries through to the client message.
                Assert.Equal(ErrorLevel.Warning, entry.ResultLevel);
            }
        }

        [Fact]
        public void ReactiveClient_AfterServiceError_ReconnectsOnNextStart()
        {
            var port = FreePort();
            var client = new DiagnosisReactiveClient("127.0.0.1", new Dictionary<MasterInstanceId, string> { { MasterInstanceId.Bus, port.ToString() } });
            var failed = new ManualResetEventSlim();
            IEcDeviceInfo received = null;
            var done = new ManualResetEventSlim();
            client.ELog += m => { };
            client.EServiceError += e => failed.Set();
            client.EDiagnosisInformation += (info, data) => { if (info != null) { received = info; done.Set(); } };

            // The service is not up yet: the streams fail.
            client.StartListener(MasterInstanceId.Bus, "en", new ProcessData());
            // With nothing listening yet, the streams fail and raise EServiceError. The same
            // client is then reused once the server is up.
            Assert.True(failed.Wait(Wait));

            using (var server = new StandIn(TwoDevices()))
            {
                server.Start(port);

                // As the diagnosis view starts again: the listener, then the request.
                Assert.True(client.StartListener(MasterInstanceId.Bus, "en", new ProcessData()));
                client.Start(MasterInstanceId.Bus, "Controller bus", "operator", "en", new ProcessData());

                Assert.True(done.Wait(Wait));
                // After the earlier failure, the same client instance still delivers the full
                // tree, so a failed stream does not leave it unusable.
                AssertTwoDevices(received);
            }
        }

        [Fact]
        public void ReactiveClient_WithoutServer_ReportsServiceError()
        {
            var client = new DiagnosisReactiveClient("127.0.0.1", new Dictionary<MasterInstanceId, string> { { MasterInstanceId.Bus, FreePort().ToString() } });
            var log = new ConcurrentQueue<IMessage>();
            string serviceError = null;
            var done = new ManualResetEventSlim();
            client.ELog += m => log.Enqueue(m);
            client.EDiagnosisInformation += (info, data) => { };
            client.EServiceError += e => { serviceError = e; done.Set(); };

            // Only StartListener is called here, so the failure comes from the listener streams
            // alone.
            client.StartListener(MasterInstanceId.Bus, "en", new ProcessData());

            Assert.True(done.Wait(Wait));
            Assert.NotNull(serviceError);
            // Besides EServiceError, the failure is logged as an Error-level message with a fixed
            // text.
            Assert.Contains(log, m => m.Text == "Diagnose service unavailable" && m.ErrorLevel == ErrorLevel.Error);
        }
    }
}
