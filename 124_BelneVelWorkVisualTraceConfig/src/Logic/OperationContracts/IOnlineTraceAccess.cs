using System;
using System.Collections.Generic;
using System.IO;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Trace;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisualCommonUI;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ServiceNotRespondingDialog;

namespace BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts
{
    /// <summary>
    /// Provides access trace elements (e.g. configurations) on a online KRC.
    /// </summary>
    public interface IOnlineTraceAccess
    {
        /// <summary>
        /// Loads the configuration names.
        /// </summary>
        /// <param name="ipAddress">The ip address.</param>
        /// <param name="controllerDisplayName">Name of the controller display.</param>
        /// <returns>Returns the configuration names of the online device.</returns>
        string[] LoadConfigurationNames(string ipAddress, string controllerDisplayName);

        /// <summary>
        /// Gets one configuration file from the controller as a stream.
        /// </summary>
        Stream DownloadTraceConfigurationStream(string ipAddress, string fileName, string controllerDisplayName);

        /// <summary>
        /// Downloads the features and the corresponding feature version.
        /// </summary>
        /// <param name="ipAddress">The ip address.</param>
        /// <param name="controllerDisplayName">Name of the controller display.</param>
        /// <returns>Returns the list of <see cref="TraceFeatureDetail" /> of the online controller.</returns>
        /// <exception cref="System.Exception">Service not available</exception>
        List<TraceFeatureDetail> DownloadFeatures(string ipAddress, string controllerDisplayName);
        /// <summary>
        /// Reports whether the controller deleted the file.
        /// </summary>
        bool DeleteConfiguration(string ipAddress, string fileName, string controllerDisplayName);
        void StartTrace(string ipAddress, string controllerDisplayName);
        void StopTrace(string ipAddress, string controllerDisplayName);
        void TriggerTrace(string ipAddress, string controllerDisplayName);
        /// <summary>
        /// activate says whether the uploaded configuration should also be made active.
        /// </summary>
        void UploadTraceConfig(string ipAddress, string fileName, string controllerDisplayName, TraceConfiguration traceConfig, bool activate);
        /// <summary>
        /// silent is passed through to the implementation, which decides how failures are reported.
        /// </summary>
        KRCTraceStateResult GetTraceInfo(FullDeviceInfo currentDeviceInfo, bool silent);
        /// <summary>
        /// Same as the overload above, with a launcher for the dialog shown when the service stops
        /// responding.
        /// </summary>
        KRCTraceStateResult GetTraceInfo(FullDeviceInfo currentDeviceInfo, bool silent, IServiceNotRespondingDialogLauncher notRespondingDialogLauncher);

        /// <summary>
        /// Returns the trace result files.
        /// </summary>
        /// <param name="ipAddress">The ip address.</param>
        /// <returns>
        /// Returns the trace result files. If the list is empty no files are available.
        /// </returns>
        IEnumerable<string> GetTraceResultFiles(string ipAddress);
    }
}
