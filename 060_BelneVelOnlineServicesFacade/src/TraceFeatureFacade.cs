/*
 * Wraps the robot's trace feature service on the "TraceFeatures" endpoint. It has one operation,
 * which returns the features in use through the base class's ExecuteRequest. Its constructors and
 * timeouts follow the same pattern as the other streamed facades.
 */
using System;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Trace;

namespace BelneVel.OnlineServicesFacade
{
    public class TraceFeatureFacade : StreamedFacadeBase<ITraceFeatureService>
    {
        #region Constructors

        public TraceFeatureFacade()
        {
        }

        public TraceFeatureFacade(DeviceInfo target) : this(target, null)
        {
        }

        public TraceFeatureFacade(string targetAddress) : this(targetAddress, null)
        {
        }

        public TraceFeatureFacade(DeviceInfo target, ICredentialProvider credentialProvider)
            : base(target, credentialProvider)
        {
        }

        /// <summary>
        /// A bare address becomes a DeviceInfo with only BaseAddress set before it reaches the base
        /// constructor.
        /// </summary>
        public TraceFeatureFacade(string targetAddress, ICredentialProvider credentialProvider)
            : this(new DeviceInfo
                   {
                       BaseAddress = targetAddress
                   }, credentialProvider)
        {
        }

        #endregion


        /// <summary>
        /// Retrieve features currently in use.
        /// </summary>
        /// <returns> List of used features or empty (never null). </returns>
        public FeatureDownloadResult DownloadTraceFeatures()
        {
            return ExecuteRequest(p => p.DownloadTraceFeatures(), "DownloadTraceFeatures");
        }

        #region StreamedFacadeBase overrides

        protected override string GetEndPointName()
        {
            return "TraceFeatures";
        }

        protected override ProxySettings GetProxySettings()
        {
            // Streaming defaults with receive, inactivity and send timeouts all cut to 10 seconds.
            var proxySettings = ProxySettings.ForStreaming();
            proxySettings.ReceiveTimeout =
                proxySettings.InactivityTimeout =
                    proxySettings.SendTimeout = TimeSpan.FromSeconds(10);
            return proxySettings;
        }

        #endregion 
    }
}
