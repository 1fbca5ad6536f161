namespace BelneVel.Contracts.PortSniffer
{
    using System.ServiceModel;

    /// <summary>
    /// The interface of the Port Sniffer service that provides information about available
    /// network adapters and is able to start, stop and get status information of port sniffer recording.
    /// </summary>
    [ServiceContract(Namespace = "BelneVel.Contracts.PortSniffer")]
    public interface IPortSnifferService
    {
        /// <summary>
        /// Gets the network devices available on the controller.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns><see cref="GetInterfacesResponse"/>, containing return code and device list.</returns>
        [OperationContract]
        GetInterfacesResponse GetInterfaces(GetInterfacesRequest request);

        /// <summary>
        /// Starts a capturing on the specified network device.
        /// </summary>
        /// <param name="request">The request containing the device name and other options.</param>
        /// <returns><see cref="StartCaptureResponse"/>, containing the return code.</returns>
        [OperationContract]
        StartCaptureResponse StartCapture(StartCaptureRequest request);

        /// <summary>
        /// Stops a running capturing.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns><see cref="StopCaptureResponse"/>, containing the return code.</returns>
        [OperationContract]
        StopCaptureResponse StopCapture(StopCaptureRequest request);

        /// <summary>
        /// Downloads the specified dump file.
        /// </summary>
        /// <param name="request">The request specifying the file name and size limit.</param>
        /// <returns><see cref="DownLoadDumpFileResponse"/> containing the downloaded data as stream.</returns>
        [OperationContract]
        DownLoadDumpFileResponse DownLoadDump(DownLoadDumpFileRequest request);

        /// <summary>
        /// Deletes the specifed dump file.
        /// </summary>
        /// <param name="request">The request specifying the file name.</param>
        /// <returns><see cref="DeleteDumpFileResponse"/> containing the return code.</returns>
        [OperationContract]
        DeleteDumpFileResponse DeleteDumpFile(DeleteDumpFileRequest request);

        /// <summary>
        /// Determines information about the current port sniffer status, e.g. if capturing
        /// is running or not.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Information about the port sniffer state.</returns>
        [OperationContract]
        GetStatusResponse GetStatus(GetStatusRequest request);

        /// <summary>
        /// Sets the capture filter which is used for following captures. Has no effect on running captures.
        /// </summary>
        /// <param name="request">The request containing the capture filter.</param>
        /// <returns>A response containing the return code and the applied capture filter.</returns>
        [OperationContract]
        SetCaptureFilterResponse SetCaptureFilter(SetCaptureFilterRequest request);

        /// <summary>
        /// Reads the capture filter.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Response containing the current capture filter.</returns>
        [OperationContract]
        GetCaptureFilterResponse GetCaptureFilter(GetCaptureFilterRequest request);
    }

    /// <summary>
    /// The response code.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "BelneVel.Contracts.PortSniffer")]
    public enum ReturnCode
    {
        /// <summary>
        /// Zero is the default for an unset enum member, so a response whose code was never
        /// assigned reads as Unknown rather than Success; keep it at zero so an omitted code cannot
        /// look like a result.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// Callers test for this exact value to decide whether the other response fields are
        /// meaningful; every other code means the operation did not complete as asked.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Success = 1,

        /// <summary>
        /// The numeric values of this enum travel over the wire and clients map them to messages,
        /// so new codes must be appended with new numbers and existing numbers must never be reused
        /// or reordered.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        InvalidParam = 2,

        /// <summary>
        /// Gets returned, when there is no more memory buffer available to use. In that case,
        /// the capture gets stopped.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        NoBuffer = 3,

        /// <summary>
        /// Gets returned, when a new capture gets started although there is already a running capture instance.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        CaptureAlreadyRunning = 4,

        /// <summary>
        /// Gets returned, when the capture stops getting called although there is no instance running.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        CaptureNotRunning = 5,

        /// <summary>
        /// Gets returned, when the capture gets stopped already before any data was recorded.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        NothingCaptured = 6,

        /// <summary>
        /// Gets returned, when the specified interface can not be found on the controller.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        InterfaceNotFound = 7,

        /// <summary>
        /// Gets returned, when the capture filter which gets applied for the capture has invalid format.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        FilterNotValid = 8,

        /// <summary>
        /// Gets returned, when the capture dump file could not be opend to write to.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        FileAccessError = 9,

        /// <summary>
        /// Gets returned, when an internal is thrown.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        InternalError = 10,

        /// <summary>
        /// Gets returned, if the port sniffer service has not been initialized.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        NotInitialized = 11,

        /// <summary>
        /// Gets returned, if an error occurred during writing the recoreding to the file
        /// Capturing is stopped in that case.<br />
        /// Cleanup is done internally.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        FileWriteError = 12,
        
        /// <summary>
        /// Gets returned if the capture filter is not set.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        FilterNotSet = 13,

        /// <summary>
        /// Gets returned if there is another running capture which started before the current instance.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OtherSnifferActive = 14,

        /// <summary>
        /// Gets returned if the device on which the capture was running is not available any more.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DeviceNotAvailable = 15,

        /// <summary>
        /// Gets returned if the service is currently not available.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceNotAvailable = 16,

        // Names the capture wizard (064) uses: the same codes under other names, and one of its own.
        Ok = Success,
        ErrorOccurred = Unknown,
        NothingCapturedYet = NothingCaptured,
        FilterStringNotValid = FilterNotValid,
        AnotherCaptureIsStillRunning = OtherSnifferActive,
        OpenNiTcpDeviceError = DeviceNotAvailable,
        NetworkInterfaceNotFound = InterfaceNotFound,
        NetworkHasBeenCapturedAlready = ServiceNotAvailable,
        IpAddressNotValid = 17
    }

    /// <summary>
    /// Current status of the port sniffer.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "BelneVel.Contracts.PortSniffer")]
    public enum SnifferState
    {
        /// <summary>
        /// A port sniffer recording is running.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        CaptureRunning,

        /// <summary>
        /// There is a still a running port sniffer recording on another network interface,
        /// but it was stopped on the one which is requested.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        CaptureStopped,
        
        /// <summary>
        /// There is no port sniffer recording on any network interface.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        CaptureNotStarted,

        /// <summary>
        /// The status is currently not available.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        StatusNotAvailable
    }
}
