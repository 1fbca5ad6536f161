using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.PortSniffer;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Access to the PortSniffer capabilities
    /// </summary>
    public class PortSnifferFacade:StreamedFacadeBase<IPortSnifferService>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PortSnifferFacade"/> class.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="credentialProvider">The credential provider.</param>
        public PortSnifferFacade(DeviceInfo target, ICredentialProvider credentialProvider) : base(target, credentialProvider)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PortSnifferFacade"/> class.
        /// </summary>
        /// <param name="target">The target.</param>
        public PortSnifferFacade(DeviceInfo target) : this(target, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PortSnifferFacade"/> class.
        /// </summary>
        /// <param name="targetAddress">The target address.</param>
        public PortSnifferFacade(string targetAddress)
            : this(targetAddress, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PortSnifferFacade"/> class.
        /// </summary>
        /// <param name="targetAddress">The target address.</param>
        /// <param name="credentialProvider">The credential provider.</param>
        public PortSnifferFacade(string targetAddress, ICredentialProvider credentialProvider)
                : this(new DeviceInfo
                {
                    BaseAddress = targetAddress,
                },
                    credentialProvider)
        {
        }

        /// <summary>
        /// Deletes the dump file at controller.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns>ReturnCode.</returns>
        public ReturnCode DeleteDumpFileAtController(string filename)
        {
            // The service outcome comes back as a return code instead of an exception.
            var request = new DeleteDumpFileRequest { FileName = filename };
            var response = ExecuteRequest(proxy => proxy.DeleteDumpFile(request), "DeleteDumpFile");
            return response.ReturnCode;
        }

        /// <summary>
        /// Downloads the dump file for a given file name.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>The capture file.</returns>
        public DownLoadDumpFileResponse DownLoadDumpFile(string fileName)
        {
            // Uses the streaming proxy settings so large capture files can be transferred.
            var request = new DownLoadDumpFileRequest { FileName = fileName };
            var response = ExecuteRequest(proxy => proxy.DownLoadDump(request), "DownLoadDump");
            return response;
        }

        /// <summary>
        /// Gets the capture filter.
        /// </summary>
        /// <param name="retCode">The ret code.</param>
        /// <returns>The capture filter.</returns>
        public Filter GetCaptureFilter(out ReturnCode retCode)
        {
            // The return code is handed back through the out parameter next to the filter.
            var response = ExecuteRequest(proxy => proxy.GetCaptureFilter(new GetCaptureFilterRequest()), "GetCaptureFilter");
            retCode = response.ReturnCode;
            return response.Filter;
        }

        /// <summary>
        /// Gets the interfaces.
        /// </summary>
        /// <returns>The available network interfaces.</returns>
        public NetworkInterface[] GetInterfaces()
        {
            var response = ExecuteRequest(proxy => proxy.GetInterfaces(new GetInterfacesRequest()), "GetInterfaces");
            return response.Interfaces;
        }

        /// <summary>
        /// Gets the status of the sniffer.
        /// </summary>
        /// <returns>An instance of GetStatusResponse.</returns>
        public GetStatusResponse GetSnifferStatus()
        {
            return ExecuteRequest(proxy => proxy.GetStatus(new GetStatusRequest()), "GetStatus");
        }

        /// <summary>
        /// Sets the capture filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>ReturnCode.</returns>
        public ReturnCode SetCaptureFilter(Filter filter)
        {
            var request = new SetCaptureFilterRequest { Filter = filter };
            var response = ExecuteRequest(proxy => proxy.SetCaptureFilter(request), "SetCaptureFilter");
            return response.ReturnCode;
        }

        /// <summary>
        /// Starts the capture.
        /// </summary>
        /// <param name="networkInterface">The network interface.</param>
        /// <returns>ReturnCode.</returns>
        public ReturnCode StartCapture(NetworkInterface networkInterface)
        {
            // Always requests a ring buffer of size 5000 on the chosen interface; the interface id
            // is cast to uint for the request.
            var request = new StartCaptureRequest { BufferSize = 5000, NetworkInterfaceId = (uint)networkInterface.NetworkInterfaceId, UseRingBuffer = true };
            var response = ExecuteRequest(proxy => proxy.StartCapture(request), "StartCapture");
            return response.ReturnCode;
        }

        /// <summary>
        /// Stops the capture.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns>ReturnCode.</returns>
        public ReturnCode StopCapture(string filename)
        {
            // The filename names the dump file the capture is saved as; it can then be downloaded
            // or deleted by that name.
            return ExecuteRequest(proxy => proxy.StopCapture(new StopCaptureRequest { FileName = filename }), "StopCapture").ReturnCode;
        }

        /// <summary>
        /// Name under which the endpoint configuration is looked up.
        /// </summary>
        protected override string GetEndPointName()
        {
            return "PortSniffer";
        }

        /// <summary>
        /// Gets the proxy settings.
        /// </summary>
        /// <returns>ProxySettings.</returns>
        protected override ProxySettings GetProxySettings()
        {
            // Overridden here as well, returning the same streaming settings as the base class.
            return ProxySettings.ForStreaming();
        }
    }
}
