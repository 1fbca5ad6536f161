using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.PortSniffer;
using BelneVel.Diagnostics.LogViewer;
using BelneVel.Diagnostics.PcapDump;
using BelneVel.OnlineServicesFacade;
using Xunit;

namespace Diagnosis.Tests
{
    /// <summary>
    /// The PCAP dump wizard's import filter (064): its pages are WPF, so its first page is followed through the
    /// capture view model the filter creates, on a sniffer facade whose service answers in process.
    /// </summary>
    public class PcapDumpWizardTests
    {
        [Fact]
        public void FirstPage_ReadsTheControllersInterfaces_AndChoosesTheOneOfItsBus()
        {
            var caught = new List<Exception>();
            var model = new PcapDumpViewModel(new ControllerSniffer(), null, PcapFilterProperties.ComDtmTypes.SysX44, caught.Add, "Cell/KRC1", new DefaultDispatcherAccess(null));
            Assert.False(model.StartCaptureCommand.CanExecute(null));
            Assert.False(model.SaveCaptureCommand.CanExecute(null));
            Assert.StartsWith("Cell_KRC1_", model.FullFileName);

            model.InitUiElements();

            // Under Mono the first change notification stops at WPF's CommandManager (PresentationCore), handed
            // to the wizard's catcher; the interfaces and the choice are made before it.
            Assert.Equal(new[] { "KCB", "KSB" }, model.Interfaces.Select(i => i.NetworkInterfaceName));
            Assert.Equal("KSB", model.SelectedInterface.NetworkInterfaceName);
            Assert.True(caught.Count <= 1);
        }

        private sealed class ControllerSniffer : PortSnifferFacade
        {
            public ControllerSniffer() : base(new DeviceInfo { BaseAddress = "127.0.0.1" })
            {
            }

            protected override IInvocationHandler<IPortSnifferService> CreateInvocationHandler() => new Handler();
        }

        private sealed class Handler : IInvocationHandler<IPortSnifferService>
        {
            private readonly IPortSnifferService service = new Sniffer();

            public void ExecuteRequest(Action<IPortSnifferService> request, string requestName, bool forceUseExistingProxy) => request(service);

            public TResponse ExecuteRequest<TResponse>(Func<IPortSnifferService, TResponse> request, string requestName, bool forceUseExistingProxy) => request(service);

            public void Dispose()
            {
            }
        }

        /// <summary>The controller's sniffer service: two interfaces (the PC bus and the system bus X44).</summary>
        private sealed class Sniffer : IPortSnifferService
        {
            public GetInterfacesResponse GetInterfaces(GetInterfacesRequest request) => new GetInterfacesResponse
            {
                Interfaces = new[] { new NetworkInterface { NetworkInterfaceName = "KCB", NetworkInterfaceId = 1 }, new NetworkInterface { NetworkInterfaceName = "KSB", NetworkInterfaceId = 3 } }
            };

            public StartCaptureResponse StartCapture(StartCaptureRequest request) => throw new NotSupportedException();
            public StopCaptureResponse StopCapture(StopCaptureRequest request) => throw new NotSupportedException();
            public DownLoadDumpFileResponse DownLoadDump(DownLoadDumpFileRequest request) => throw new NotSupportedException();
            public DeleteDumpFileResponse DeleteDumpFile(DeleteDumpFileRequest request) => throw new NotSupportedException();
            public GetStatusResponse GetStatus(GetStatusRequest request) => throw new NotSupportedException();
            public SetCaptureFilterResponse SetCaptureFilter(SetCaptureFilterRequest request) => throw new NotSupportedException();
            public GetCaptureFilterResponse GetCaptureFilter(GetCaptureFilterRequest request) => throw new NotSupportedException();
        }
    }
}
