/*
 * Wraps the robot's streamed trace service for client code. Every public method builds a request
 * object and sends it through the base class's ExecuteRequest, labelled with the operation name,
 * against the "Trace" endpoint. Timeouts come from GetProxySettings. Only DeleteTraceData turns
 * failures into a false result; the other methods let exceptions from ExecuteRequest reach the
 * caller. DownloadTraceResults first lists the result files on the robot and then downloads each
 * one. It refuses any listed name that could escape the target directory.
 */
using System;
using System.IO;
using System.Linq;
using BelneVel.Contracts.Trace;
using BelneVel.CoreUtil.IO;

namespace BelneVel.OnlineServicesFacade
{
    public class TraceFacade : StreamedFacadeBase<ITraceService>
    {
        #region Constructors

        /// <summary>
        /// Without a target the facade relies on whatever the base class's parameterless
        /// constructor sets up.
        /// </summary>
        public TraceFacade()
        {
        }

        public TraceFacade(BelneVel.Contracts.DeviceInfoService.DeviceInfo target)
            : this(target, null)
        {
        }

        public TraceFacade(BelneVel.Contracts.DeviceInfoService.DeviceInfo target, ICredentialProvider credentialProvider)
            : base(target, credentialProvider)
        {
        }

        public TraceFacade(string targetAddress)
            : this(targetAddress, null)
        {
        }

        /// <summary>
        /// An address alone is wrapped in a DeviceInfo that has only BaseAddress set, so all
        /// address-based constructors reach the DeviceInfo-based base constructor.
        /// </summary>
        public TraceFacade(string targetAddress, ICredentialProvider credentialProvider)
            : this(new BelneVel.Contracts.DeviceInfoService.DeviceInfo
                   {
                       BaseAddress = targetAddress
                   }, credentialProvider)
        {
        }

        #endregion

        /// <summary>
        /// Delete a set of Trace files (Definitions or Result files) from the disk.
        /// </summary>
        /// <param name="requestedType"> Types of files to delete (all types, digital output traces, analog output traces, service traces or cyclic flag traces or motor current traces are supported).</param>
        /// <param name="traceName">Optional: File to delete. If null all files of the type above will be deleted.</param>
        /// <returns>True if successfull</returns>
        public bool DeleteTraceData(TraceFileType requestedType, string traceName)
        {
            try
            {
                var request = new DeleteTraceDataFilesRequest
                              {
                                  RequestedType = requestedType,
                                  TraceDataName = traceName
                              };
                ExecuteRequest(p => p.DeleteTraceDataFiles(request), "DeleteTraceDataFiles");
            }
            catch (Exception ex)
            {
                // The shared handler decides whether the failure must surface: a non-null result
                // is thrown in place of the original, and null means it is only logged and
                // reported as false.
                var newException = Implementation.ExceptionHandler.Handle(ex, Target);
                if (newException != null)
                    throw newException;

                OnlineLogger.WriteException(ex);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Download the contents of a Trace config file from the robot.
        /// </summary>
        /// <param name="fileName"> Path and filename of the file to be downloaded </param>
        /// <returns>Stream of the file or null</returns>
        public System.IO.Stream DownloadTraceConfig(string fileName)
        {
            var request = new DownloadTraceDataRequest
                          {
                              TraceDataName = fileName,
                              TraceDataType = TraceFileType.TraceConfig
                          };
            // The config file is requested by name with the TraceConfig type, and the response's
            // stream is handed to the caller as it is.
            var result = ExecuteRequest(p => p.DownloadTraceData(request), "DownloadTraceData");

            return result.FileByteStream;
        }


        /// <summary>
        /// Download Trace result files from the robot. 
        /// </summary>
        /// <param name="traceName"> Path and name of the Trace to be downloaded, without file type extension (i.e.: D0/trace42f). </param>
        /// <param name="directoryName"> Parent Directoy where to save the Trace result files to (full path) </param>
        /// <returns> Directory where the trace was saved to, or null if no result files were found</returns>
        public string DownloadTraceResults(string traceName, string directoryName)
        {
            var availableResult = ExecuteRequest(p => p.GetTraceResultFiles(new GetTraceResultFilesRequest
                                                                             {
                                                                                 TraceFilename = traceName
                                                                             }),
                                                  "GetTraceResultFiles");
            // A null response, a null list or an empty list all mean there are no results, and the
            // method returns null without creating any files.
            if (availableResult?.TraceDataFiles == null
                || availableResult.TraceDataFiles.Length == 0) return null;

            // One request object is reused for every file; only TraceDataName changes, and each
            // download finishes before the next name is set.
            var traceDataRequest = new DownloadTraceDataRequest
                                   {
                                       TraceDataType = TraceFileType.TraceResult
                                   };
            foreach (var dataFile in availableResult.TraceDataFiles)
            {
                // Names come from the robot, so each one is checked before it is joined to the
                // local directory; one bad name stops the whole download and leaves the files
                // already saved in place.
                if (!IsRelativeSubPath(dataFile))
                    throw new InvalidDataException("Invalid trace result file name: " + dataFile);

                traceDataRequest.TraceDataName = dataFile;
                var result = ExecuteRequest(p => p.DownloadTraceData(traceDataRequest), "DownloadTraceData");
                // The paths are joined by plain concatenation with no separator added, so
                // directoryName must end with one; for example "C:\out\" + "D0/trace42f.r64" gives
                // "C:\out\D0/trace42f.r64".
                StreamCopy.SaveStreamToFile(result.FileByteStream, directoryName + dataFile);
            }
            // The returned value is the trace path under the directory, built the same way, for
            // example "C:\out\" + "D0/trace42f" gives "C:\out\D0/trace42f", not a folder that was
            // confirmed on disk.
            return directoryName + traceName;
        }

        /// <summary>
        /// Accepts only non-empty relative names with no ".." segment, splitting on both slash
        /// kinds; "D0/trace42f.r64" passes, while "../x", "D0\..\x" and rooted "C:\x" or "/x" fail.
        /// </summary>
        private static bool IsRelativeSubPath(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || Path.IsPathRooted(fileName))
                return false;

            return fileName.Split('/', '\\').All(segment => segment != "..");
        }


        /// <summary>
        /// Retrieve list of top level trace data files.
        /// </summary>
        /// <param name="requestedType"> Types of files to get (all types, digital output traces, analog output traces, service traces or cyclic flag traces or motor current traces are supported).</param>
        /// <returns> List of paths or empty (never null). </returns>
        public string[] GetTraceDataFiles(TraceFileType requestedType)
        {
            var result = ExecuteRequest(p =>
                                            p.GetTraceDataFiles(new GetTraceDataFilesRequest
                                                                {
                                                                    RequestedType = requestedType
                                                                }),
                                        "GetTraceDataFiles");

            // A missing response or list becomes an empty array, so callers can enumerate the
            // result without a null check.
            return result?.TraceDataFiles ?? new string[0];
        }

        /// <summary>
        /// Returns the current diagnostic trace state
        /// </summary>
        /// <returns>Trace state information</returns>
        public GetTraceStateResult GetTraceInfo()
        {
            return ExecuteRequest(p => p.GetTraceState(), "GetTraceState");
        }

        /// <summary>
        /// Starts a diagnostic trace
        /// </summary>
        public void StartTrace()
        {
            ExecuteRequest(p => p.StartTrace(), "StartTrace");
        }

        /// <summary>
        /// Stops a diagnostic trace
        /// </summary>
        public void StopTrace()
        {
            ExecuteRequest(p => p.StopTrace(), "StopTrace");
        }

        /// <summary>
        /// Triggers the robot to stop the diagnostic trace, upload the trace data and restart the diagnostic trace.
        /// </summary>
        public void TriggerTrace()
        {
            ExecuteRequest(p => p.TriggerTrace(), "TriggerTrace");
        }

        /// <summary>
        /// Upload a Trace config file to the robot.
        /// </summary>
        /// <param name="fileStream">Stream of the file to be uploaded.</param>
        /// <param name="fileName"> Path and filename of the file to be uploaded (i.e.: D0/traceff1.xml). </param>
        /// <param name="activate">Activates the uploaded trace file.</param>
        public void UploadTraceConfig(System.IO.Stream fileStream, string fileName, bool activate)
        {
            // The upload is always marked as a config file; activate decides whether the robot
            // switches to it right away.
            var request = new UploadTraceDataRequest
                          {
                              FileByteStream = fileStream,
                              Activate = activate,
                              FileName = fileName,
                              TraceDataType = TraceFileType.TraceConfig
                          };

            ExecuteRequest(p => p.UploadTraceData(request), "UploadTraceData");
        }

        #region StreamedFacadeBase overrides

        /// <summary>
        /// Names the service endpoint this facade binds to through the base class.
        /// </summary>
        protected override string GetEndPointName()
        {
            return "Trace";
        }

        protected override ProxySettings GetProxySettings()
        {
            // Starts from the streaming defaults and then sets receive, inactivity and send
            // timeouts all to 10 seconds with a chained assignment, so a stalled transfer fails
            // after that time.
            var proxySettings = ProxySettings.ForStreaming();
            proxySettings.ReceiveTimeout =
                proxySettings.InactivityTimeout =
                    proxySettings.SendTimeout = TimeSpan.FromSeconds(10);
            return proxySettings;
        }

        #endregion 
    }
}
