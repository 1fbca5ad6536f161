/*
 * Performs trace operations on a controller reached by its base address. These cover listing,
 * downloading, uploading and deleting configurations, downloading feature descriptions, reading
 * trace state, and starting, stopping or triggering a trace. Each call builds a new facade from
 * the address and the injected credential provider, and disposes it when the call ends. On failure
 * it logs a resource message formatted with the controller name under the General category, then
 * rethrows the original exception. Uploads are first serialized into memory through the injected
 * traceAccess. GetTraceInfo is the only public operation that does not rethrow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Trace;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.OnlineServicesFacade;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ServiceNotRespondingDialog;
using BelneVel.WorkVisual.Trace.Config.Properties;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;

namespace BelneVel.WorkVisual.Trace.Config.Logic
{
    public class OnlineTraceAccess : IOnlineTraceAccess
    {
        /// <summary>
        /// Serializes a TraceConfiguration into a stream for UploadTraceConfig.
        /// </summary>
        private readonly ITraceAccess<TraceConfiguration> traceAccess;
        /// <summary>
        /// Handed to every facade this class creates.
        /// </summary>
        private readonly ICredentialProvider credentialProvider;

        public OnlineTraceAccess(ITraceAccess<TraceConfiguration> traceAccess, ICredentialProvider credentialProvider)
        {
            this.traceAccess = traceAccess;
            this.credentialProvider = credentialProvider;
        }

        public bool DeleteConfiguration(string ipAddress, string fileName, string controllerDisplayName)
        {
            // The try sits inside the using block, so the error is logged before the facade is
            // disposed. The bare throw keeps the original stack trace.
            using (var tracefacade = CreateTraceFacade(ipAddress))
            {
                try
                {
                    // The facade's Boolean result is passed on as is; false is not treated as a
                    // failure.
                    return tracefacade.DeleteTraceData(TraceFileType.AppData, fileName);
                }
                catch (Exception ex)
                {
                    string message = string.Format(Resources.DeleteTraceConfigFailed, controllerDisplayName, fileName);
                    DebugLogger.WriteError("General", ex, message);
                    throw;
                }
            }
        }

        public List<TraceFeatureDetail> DownloadFeatures(string ipAddress, string controllerDisplayName)
        {
            using (var featureFacade = CreateTraceFeatureFacade(ipAddress))
            {
                try
                {
                    FeatureDownloadResult featureDownloadResult = featureFacade.DownloadTraceFeatures();
                    
                    using (var memoryStream = new MemoryStream())
                    {
                        // The whole feature stream is copied into memory and rewound before the
                        // XmlSerializer reads it as a list of TraceFeatureDetail.
                        StreamCopy.CopyStream(featureDownloadResult.TraceFeatureDetailsStream, memoryStream);
                        memoryStream.Position = 0;
                        
                        var serializer = new XmlSerializer(typeof(List<TraceFeatureDetail>));
                        // Invalid XML or a different root element ends up in the catch below and
                        // is logged as a feature download failure.
                        return (List<TraceFeatureDetail>)serializer.Deserialize(memoryStream);
                    }
                }
                catch (Exception ex)
                {
                    string message = string.Format(Resources.DownloadFeaturesFailed, controllerDisplayName);
                    DebugLogger.WriteError("General", ex, message);
                    throw;
                }
            }
        }

        public Stream DownloadTraceConfigurationStream(string ipAddress, string fileName, string controllerDisplayName)
        {
            using (var tracefacade = CreateTraceFacade(ipAddress))
            {
                try
                {
                    // we have to copy the downloaded file stream in a temporary file stream, 
                    // because the downloaded stream is spoiled after reading the download result file
                    var tempStream = new MemoryStream();
                    // The downloaded stream is disposed right after copying, before the facade.
                    using (Stream stream = tracefacade.DownloadTraceConfig(fileName))
                    {
                        StreamCopy.CopyStream(stream, tempStream);
                    }
                    if (tempStream.Length == 0)
                    {
                        // This exception is caught by the catch below, so an empty file is logged
                        // like any other download failure before it reaches the caller.
                        throw new InvalidOperationException("Length of downloaded file is zero.");
                    }
                    // The copy is rewound after copying, so a reader starts at position zero.
                    tempStream.Position = 0;
                    // The caller owns the returned memory stream and must dispose it.
                    return tempStream;
                }
                catch (Exception ex)
                {
                    string message = string.Format(Resources.DownloadTraceConfigFailed, controllerDisplayName, fileName);
                    DebugLogger.WriteError("General", ex, message);
                    throw;
                }
            }
        }

        public KRCTraceStateResult GetTraceInfo(FullDeviceInfo currentDeviceInfo, bool silent)
        {
            // Without a launcher, a failure leaves both result fields at their defaults.
            return GetTraceInfo(currentDeviceInfo, silent, null);
        }

        public KRCTraceStateResult GetTraceInfo(FullDeviceInfo currentDeviceInfo, bool silent, IServiceNotRespondingDialogLauncher notRespondingDialogLauncher)
        {
            var result = new KRCTraceStateResult();
            try
            {
                // The silent flag only suppresses logging in GetKrcTraceState; the exception still
                // arrives here.
                result.KrcTraceState = GetKrcTraceState(currentDeviceInfo.BaseAddress, silent);
            }
            catch (Exception)
            {
                // Any exception is absorbed here. A null KrcTraceState can therefore mean either
                // that no state was reported or that the call failed, and only a launcher's action
                // tells the two apart.
                if (notRespondingDialogLauncher != null)
                {
                    result.ServiceNotRespondingAction = notRespondingDialogLauncher.ShowDialog(currentDeviceInfo);
                }
            }

            return result;
        }

        public IEnumerable<string> GetTraceResultFiles(string ipAddress)
        {
            using (var tracefacade = CreateTraceFacade(ipAddress))
            {
                try
                {
                    // GetTraceDataFiles returns an array, so the names are fully read before the
                    // facade is disposed. The log message here carries no controller name.
                    return tracefacade.GetTraceDataFiles(TraceFileType.Results);
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError("General", ex, Resources.TraceResultFilesNotAvailable);
                    throw;
                }
            }
        }

        public string[] LoadConfigurationNames(string ipAddress, string controllerDisplayName)
        {
            using (var tracefacade = CreateTraceFacade(ipAddress))
            {
                try
                {
                    // This is the same call as for result files, with AppData instead of Results
                    // selecting the configuration files.
                    return tracefacade.GetTraceDataFiles(TraceFileType.AppData);
                }
                catch (Exception ex)
                {
                    string message = string.Format(Resources.LoadTraceConfigNamesFailed, controllerDisplayName);
                    DebugLogger.WriteError("General", ex, message);
                    throw;
                }
            }
        }

        /// <summary>
        /// Start, stop and trigger share one pattern: a single facade call followed by the common
        /// log-and-rethrow handling.
        /// </summary>
        public void StartTrace(string ipAddress, string controllerDisplayName)
        {
            using (var tracefacade = CreateTraceFacade(ipAddress))
            {
                try
                {
                    tracefacade.StartTrace();
                }
                catch (Exception ex)
                {
                    string message = string.Format(Resources.StartTraceFailed, controllerDisplayName);
                    DebugLogger.WriteError("General", ex, message);
                    throw;
                }
            }
        }

        public void StopTrace(string ipAddress, string controllerDisplayName)
        {
            using (var tracefacade = CreateTraceFacade(ipAddress))
            {
                try
                {
                    tracefacade.StopTrace();
                }
                catch (Exception ex)
                {
                    string message = string.Format(Resources.StopTraceFailed, controllerDisplayName);
                    DebugLogger.WriteError("General", ex, message);
                    throw;
                }
            }
        }

        public void TriggerTrace(string ipAddress, string controllerDisplayName)
        {
            using (var tracefacade = CreateTraceFacade(ipAddress))
            {
                try
                {
                    tracefacade.TriggerTrace();
                }
                catch (Exception ex)
                {
                    string message = string.Format(Resources.TriggerTraceFailed, controllerDisplayName);
                    DebugLogger.WriteError("General", ex, message);
                    throw;
                }
            }
        }

        public void UploadTraceConfig(string ipAddress, string fileName, string controllerDisplayName, TraceConfiguration traceConfig, bool activate)
        {
            using (var tracefacade = CreateTraceFacade(ipAddress))
            {
                try
                {
                    using (var stream = new MemoryStream())
                    {
                        // The configuration is written to memory in full, then rewound so the
                        // upload reads it from the start.
                        this.traceAccess.Save(traceConfig, stream);
                        stream.Position = 0;
                        tracefacade.UploadTraceConfig(stream, fileName, activate);
                    }
                }
                catch (Exception ex)
                {
                    // The activate flag picks which message is logged, matching the operation the
                    // caller asked for.
                    string message = string.Format(
                        activate ? Resources.UploadAndActivateTraceConfigFailed : Resources.UploadTraceConfigFailed, 
                        controllerDisplayName, 
                        fileName);
                    DebugLogger.WriteError("General", ex, message);
                    throw;
                }
            }
        }

        private KRCTraceState GetKrcTraceState(string ipAddress, bool silent)
        {
            using (var tracefacade = CreateTraceFacade(ipAddress))
            {
                try
                {
                    GetTraceStateResult traceStateResult = tracefacade.GetTraceInfo();
                    if (traceStateResult == null)
                    {
                        // A null reply from the controller yields null rather than an exception.
                        return null;
                    }

                    return new KRCTraceState
                    {
                        Mode = traceStateResult.Mode,
                        State = traceStateResult.State,
                        TraceFile = traceStateResult.TraceConfigFile,
                    };
                }
                catch (Exception ex)
                {
                    // The silent flag only skips the log entry; the exception is rethrown either
                    // way.
                    if (!silent)
                    {
                        DebugLogger.WriteError("General", ex, Resources.TraceInfoNotAvailable);
                    }

                    throw;
                }
            }
        }

        private TraceFacade CreateTraceFacade(string ipAddress)
        {
            // The DeviceInfo carries only the base address; credentials come from the shared
            // provider.
            return new TraceFacade(new DeviceInfo { BaseAddress = ipAddress }, this.credentialProvider);
        }

        private TraceFeatureFacade CreateTraceFeatureFacade(string ipAddress)
        {
            return new TraceFeatureFacade(new DeviceInfo { BaseAddress = ipAddress }, this.credentialProvider);
        }
    }
}
