/*
 * Rereads channel headers from trace header files on disk and reconciles a caller's existing
 * header list against them. RefreshChannels first builds fresh headers from each existing file
 * whose path contains an available trace result name. It then keeps only the old headers whose
 * file was among those read, and swaps each one for the fresh header with the same ToString text
 * and exact path. Old headers with no such match leave the refreshed list and are reported as
 * removed. Headers whose file was not read at all are dropped silently.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkVisual.Trace.Analysis.TraceFileImporter;
using BelneVel.WorkVisual.Trace.Analysis.util.Contracts;
using BelneVel.WorkVisual.Trace.Analysis.util.DataSets;

namespace BelneVel.WorkVisual.Trace.Analysis.util
{
    public class FullChannelHeaderRefresher : IFullChannelHeaderRefresher
    {
        public FullChannelHeaderRefreshResult RefreshChannels(IEnumerable<string> files, IEnumerable<FullChannelHeader> fullChannelHeadersToRefresh, IEnumerable<string> availableTraceResults)
        {
            NumberFormatInfo numberFormatInfo = TraceNumberFormatInfo.Instance;

            // The shared number format is passed down only to the duration calculation for each
            // file.
            var fullChannelHeadersFromFile = BuildFullChannelHeadersFromFile(files.ToList(), availableTraceResults.ToList(), numberFormatInfo);

            return ReplaceChannelHeadersWithChannelHeaderFromFile(fullChannelHeadersToRefresh.ToList(), fullChannelHeadersFromFile);
        }

        public FullChannelHeaderRefreshResult ReplaceChannelHeadersWithChannelHeaderFromFile(IList<FullChannelHeader> channelHeadersToReplace, IList<FullChannelHeader> channelHeadersFromFile)
        {
            if (channelHeadersToReplace == null)
            {
                channelHeadersToReplace = new List<FullChannelHeader>();
            }

            if (channelHeadersFromFile == null)
            {
                channelHeadersFromFile = new List<FullChannelHeader>();
            }

            var result = new FullChannelHeaderRefreshResult
            {
                RemovedFullChannelHeaders = new List<FullChannelHeader>(),
                RefreshedFullChannelHeaders = new List<FullChannelHeader>()
            };

            // Paths are lowercased so that this file filter ignores case. The later per-header
            // match compares DatFileFullPath exactly, so a path that differs only in case passes
            // here but ends up removed.
            var loadedDatFiles = channelHeadersFromFile
                .Where(c => c.DatFileFullPath != null)
                .Select(c => c.DatFileFullPath.ToLower())
                .Distinct()
                .ToList();

            result.RefreshedFullChannelHeaders = GetRefreshedFullChannelHeaders(channelHeadersToReplace, loadedDatFiles);

            for (var index = 0; index < result.RefreshedFullChannelHeaders.Count; index++)
            {
                var channelHeaderBeforeImport = result.RefreshedFullChannelHeaders[index];

                // The first fresh header with equal ToString text and an identical path wins if
                // several qualify.
                var newChannelHeader = channelHeadersFromFile.FirstOrDefault(channelHeader =>
                    channelHeader.ToString() == channelHeaderBeforeImport.ToString() &&
                    channelHeader.DatFileFullPath == channelHeaderBeforeImport.DatFileFullPath);

                if (newChannelHeader != null)
                {
                    // IndexOf returns the first element equal to the old header, and the
                    // replacement is inserted at that position, so the caller's order is kept.
                    int channelIndex = result.RefreshedFullChannelHeaders.IndexOf(channelHeaderBeforeImport);
                    result.RefreshedFullChannelHeaders.RemoveAt(channelIndex);
                    result.RefreshedFullChannelHeaders.Insert(channelIndex, newChannelHeader);
                }
                else
                {
                    result.RemovedFullChannelHeaders.Add(channelHeaderBeforeImport);
                }
            }

            // Unmatched headers are removed only after the loop, so the index-based replacement
            // above never sees the list shrink during iteration.
            foreach (var removedFullChannelHeader in result.RemovedFullChannelHeaders)
            {
                result.RefreshedFullChannelHeaders.Remove(removedFullChannelHeader);
            }

            return result;
        }

        public IList<FullChannelHeader> BuildFullChannelHeadersFromFile(IList<string> files, IList<string> availableTraceResults, NumberFormatInfo numberFormatInfo)
        {
            var traceResultNames = availableTraceResults;

            var result = new List<FullChannelHeader>();

            foreach (var file in files.Where(File.Exists))
            {
                // The first available name that occurs anywhere in the path is used, so list order
                // decides when several names match. Files matching no name are logged and skipped.
                var traceResultName = traceResultNames.FirstOrDefault(name => file.Contains(name));
                if (traceResultName == null)
                {
                    DebugLogger.WriteWarning("General", "Available trace results do not contain file name: '{0}'".FormatInvariant(file));
                    continue;
                }

                var header = Reader.readHeaderFile(file);

                // Every channel of one file shares the same start time: the end time minus the
                // computed duration. For example, an end of 10000 and a duration of 2500 give
                // 7500.
                long duration = TimeCalculationHelper.CalculateTimeRangeFromIntervalWithRate(header, numberFormatInfo);

                foreach (var item in header.chanHeaders)
                {
                    // The time channel is skipped, so only value channels become headers.
                    if (item.channelName == Constants.TimeChannelName) continue;

                    var result_item = new FullChannelHeader(item, traceResultName, file)
                    {
                        ChannelStartTime = header.globHeader.EndTime - duration,
                        unit = item.unit
                    };

                    result.Add(result_item);
                }
            }

            return result;
        }

        private static List<FullChannelHeader> GetRefreshedFullChannelHeaders(IList<FullChannelHeader> channelHeadersToReplace, ICollection<string> loadedDatFiles)
        {
            var refreshedFullChannelHeaders = new List<FullChannelHeader>();

            foreach (var channelHeader in channelHeadersToReplace)
            {
                // A header with a null path is never kept, and it is not reported as removed
                // either.
                if (channelHeader.DatFileFullPath != null && loadedDatFiles.Contains(channelHeader.DatFileFullPath.ToLower()))
                {
                    refreshedFullChannelHeaders.Add(channelHeader);
                }
            }

            return refreshedFullChannelHeaders;
        }
    }
}
