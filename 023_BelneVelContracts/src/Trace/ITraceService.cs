namespace BelneVel.Contracts.Trace
{
    using System.ServiceModel;

    /// <summary>
    /// The Service provides services to control and record the Trace of a robot.
    /// </summary>
    [ServiceContract(Namespace = "BelneVel.Contracts")]
    public interface ITraceService : Security.IRolesService
    {
        /// <summary>
        /// Deletes all trace data and result files on a robot controller and resets the trace data to 'TraceState.TRACE_NOT_INSTALLED'.
        /// It is not possible to select specific trace instances - always all trace files are deleted!
        /// </summary>
        [OperationContract]
        void DeleteTraceDataFiles(DeleteTraceDataFilesRequest request);

        /// <summary>
        /// Downloads all trace data files or result file streams from the robot controller.
        /// </summary>
        /// <remarks>If a defined filter for TraceDataType is included only the specific type of result files is
        /// downloaded, in that case the TraceDataType name is also not present in the name of the zip file.</remarks>
        /// <returns>Containes a download stream, a file name and an error reason code.</returns>
        [OperationContract]
        DownloadTraceDataResult DownloadTraceData(DownloadTraceDataRequest request);

        /// <summary>
        /// Gets all trace data files stored on a robot controller.
        /// </summary>
        /// <returns>All trace data files or if no trace files are found null.</returns>
        [OperationContract]
        GetTraceDataFilesResult GetTraceDataFiles(GetTraceDataFilesRequest request);

        /// <summary>
        /// Gets all trace result files stored on a robot controller.
        /// </summary>
        /// <returns>All trace result files or if no trace result files are found null.</returns>
        [OperationContract]
        GetTraceDataFilesResult GetTraceResultFiles(GetTraceResultFilesRequest request);

        /// <summary>
        /// Gets the current state of the trace service.
        /// </summary>
        /// <returns>Returns the current state of trace.</returns>
        [OperationContract]
        GetTraceStateResult GetTraceState();

        /// <summary>
        /// Starts Trace recording.
        /// </summary>
        [OperationContract]
        void StartTrace();

        /// <summary>
        /// Stops the Trace.
        /// </summary>
        [OperationContract]
        void StopTrace();

        /// <summary>
        /// Triggers the Trace, the init phase is terminated
        /// and the data recording is started.
        /// </summary>
        [OperationContract]
        void TriggerTrace();

        /// <summary>
        /// Uploads trace data to the robot controller.
        /// </summary>
        [OperationContract]
        void UploadTraceData(UploadTraceDataRequest request);
     }
}
