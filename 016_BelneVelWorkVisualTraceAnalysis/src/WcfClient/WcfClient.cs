/*
 * Static helpers run trace operations against a device addressed by its IP. Each call builds a new
 * facade with the shared CredentialProvider and disposes it when the call ends. Exceptions do not
 * escape: they become false or an empty array.
 */
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Trace;
using BelneVel.WorkVisual.Trace.Analysis.util.DataSets;

using BelneVel.Common.Tracing;
using BelneVel.OnlineServicesFacade;
using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace BelneVel.WorkVisual.Trace.Analysis.WcfClient
{
    public static class WcfClient
    {
        private static readonly PrettyTraceSource Trace = TraceSourceFactory.GetSource("TraceAnalysis");

        public static bool DownloadTraceResult(string ip, string traceName, string directory)
        {
            using (TraceFacade facade = GetFacade(ip))
            {
                try
                {
                    facade.DownloadTraceResults(traceName, directory);
                }
                catch (Exception e)
                {
                    Trace.WriteException(e, true);
                    // Any exception is logged and reported as false; true is returned only when
                    // DownloadTraceResults completed without throwing.
                    return false;
                }
                return true;
            }
        }

        public static string[] GetTraceFiles(string ip)
        {
            using (TraceFacade facade = GetFacade(ip))
            {
                try
                {
                    return facade.GetTraceDataFiles(TraceFileType.FILE_TYPE_ANALYSIS_RESULT);
                }
                catch (Exception e)
                {
                    Trace.WriteException(e, true);
                    // An empty array, not null, is returned so callers can iterate the result
                    // without a null check.
                    return new string[0];
                }
            }
        }

        public static bool DeleteTraceResult(string ip, string traceName)
        {
            using (TraceFacade facade = GetFacade(ip))
            {
                try
                {
                    return facade.DeleteTraceData(TraceFileType.FILE_TYPE_ANALYSIS_RESULT, traceName);
                }
                catch (Exception)
                {
                    // Unlike the other two methods, this failure path returns false without
                    // logging the exception.
                    return false;
                }
            }
        }

        private static TraceFacade GetFacade(string ip)
        {
            // CredentialProvider is read each time a facade is built, so changing it affects every
            // later call.
            return new TraceFacade(new DeviceInfo {  BaseAddress = ip }, CredentialProvider);
        }

        internal static ICredentialProvider CredentialProvider { get; set; }
    }
}
