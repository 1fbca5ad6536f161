/*
 * Static helpers that move trace channels and trace tree nodes into and out of an oscilloscope tab
 * view model. AddTraceChannel first makes sure the tab has a TraceInfoAdapter tree for the
 * channel's trigger. It then extends the directory with any subfolder in the trace name and hands
 * off to AddFullChannelDataSet. That method looks for the channel in the traces already loaded by
 * the tab's TraceFileHandler, and otherwise loads the trace file from disk, then stamps the result
 * with times, names and a color and appends it to TraceData. RemoveInfoAdapterFromTraceInfo
 * removes a tree node and clears its motion points from the chart.
 */
namespace BelneVel.WorkVisual.Trace.Analysis.ViewModel.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    using JetBrains.Annotations;

    using BelneVel.WorkVisual.Trace.Analysis.TraceFileImporter;
    using BelneVel.WorkVisual.Trace.Analysis.util;
    using BelneVel.WorkVisual.Trace.Analysis.util.Contracts;
    using BelneVel.WorkVisual.Trace.Analysis.util.DataSets;
    using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Adapters;
    using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Contracts;

    public static class CommandHelper
    {
        /// <summary>
        /// Null arguments throw. A context that lacks a directory, header or trace info returns
        /// null without touching the view model.
        /// </summary>
        [CanBeNull]
        public static FullChannelDataSet AddTraceChannel(
            [NotNull] IOsziTabViewModel osziTabViewModel,
            [NotNull] TraceChannelAddContext traceChannelAddContext)
        {
            if (osziTabViewModel == null)
            {
                throw new ArgumentNullException(nameof(osziTabViewModel));
            }

            if (traceChannelAddContext == null)
            {
                throw new ArgumentNullException(nameof(traceChannelAddContext));
            }

            if (string.IsNullOrEmpty(traceChannelAddContext.TraceDirectory) || traceChannelAddContext.FullChannelHeader == null
                || traceChannelAddContext.TraceInfo == null)
            {
                return null;
            }

            // Tree nodes are matched by TriggerID, so a second channel from the same trigger
            // reuses the existing node instead of adding another one.
            if (osziTabViewModel.TraceInfo.FirstOrDefault(info => info.TriggerID == traceChannelAddContext.TraceInfo.TriggerID) == null)
            {
                AddNewCreatedTraceInfoAdapterToTraceInfo(osziTabViewModel, traceChannelAddContext.TraceInfo);
            }

            // A backslash in the trace name marks a subfolder, and everything up to and including
            // the first backslash is appended to the directory. For example, directory "Traces\"
            // and name "Run1\Axis" give "Traces\Run1\". This writes to the context object itself,
            // so the caller sees the longer directory afterwards.
            if (traceChannelAddContext.FullChannelHeader.TraceName.Contains("\\"))
            {
                var index = traceChannelAddContext.FullChannelHeader.TraceName.IndexOf("\\");
                traceChannelAddContext.TraceDirectory = traceChannelAddContext.TraceDirectory
                                                        + traceChannelAddContext.FullChannelHeader.TraceName.Substring(0, index + 1);
            }

            return AddFullChannelDataSet(osziTabViewModel, traceChannelAddContext.FullChannelHeader, traceChannelAddContext.TraceDirectory);
        }

        /// <summary>
        /// Builds a tree node for a trace with one TraceMotionInfoAdapter child per motion point,
        /// each pointing back at the new root, and then appends the root to the tab's TraceInfo. No
        /// check for an existing node with the same trigger is made here; AddTraceChannel makes
        /// that check before calling.
        /// </summary>
        [CanBeNull]
        public static TraceInfoAdapter AddNewCreatedTraceInfoAdapterToTraceInfo(
            [NotNull] IOsziTabViewModel osziTabViewModel,
            [NotNull] TraceInfo traceInformation)
        {
            if (osziTabViewModel == null)
            {
                throw new ArgumentNullException(nameof(osziTabViewModel));
            }

            if (traceInformation == null)
            {
                throw new ArgumentNullException(nameof(traceInformation));
            }

            var traceInfoAdapter = new TraceInfoAdapter(traceInformation);

            foreach (var traceMotionInfo in traceInformation.MotionInfo)
            {
                traceInfoAdapter.CheckableChildren.Add(new TraceMotionInfoAdapter(traceMotionInfo, traceInfoAdapter));
            }

            osziTabViewModel.TraceInfo.Add(traceInfoAdapter);
            return traceInfoAdapter;
        }

        /// <summary>
        /// Removes the first root whose DisplayName, which is the trace name, matches, and then
        /// takes each of its motion-point children off the chart. An unknown name is ignored, while
        /// a null or empty name throws.
        /// </summary>
        public static void RemoveInfoAdapterFromTraceInfo(
            [NotNull] IOsziTabViewModel osziTabViewModel,
            [NotNull] string traceName)
        {
            if (osziTabViewModel == null)
            {
                throw new ArgumentNullException(nameof(osziTabViewModel));
            }

            if (string.IsNullOrEmpty(traceName))
            {
                throw new ArgumentException(nameof(traceName));
            }

            var infoAdapterToRemove = osziTabViewModel.TraceInfo.FirstOrDefault(infoAdapter => infoAdapter.DisplayName == traceName);
            if (infoAdapterToRemove == null)
            {
                return;
            }

            osziTabViewModel.TraceInfo.Remove(infoAdapterToRemove);
            RemoveMotionInfoFromGraph(osziTabViewModel, infoAdapterToRemove.CheckableChildren.OfType<TraceMotionInfoAdapter>());
        }

        private static void RemoveMotionInfoFromGraph(IOsziTabViewModel osziTabViewModel, IEnumerable<TraceMotionInfoAdapter> motionInfoGraphElementsToRemove)
        {
            foreach (var traceMotionInfoGraphElement in motionInfoGraphElementsToRemove)
            {
                osziTabViewModel.TraceMotionInfoGraphPainter.RemoveTraceMotionInfoAdapterFromGraph(
                    osziTabViewModel.ChartPlotter,
                    traceMotionInfoGraphElement);
            }
        }

        /// <summary>
        /// Walks one trace's channel data sets in order. The time channel's scaling factor is
        /// parsed with the en-US number format, so a "." decimal separator is expected whatever the
        /// current culture is. That factor is written into the matching channel's own scaleFactor
        /// before the channel is wrapped. If the time channel comes later in the sequence than the
        /// wanted channel, the channel gets 0.0. Returns null when no channel has the given name.
        /// </summary>
        [CanBeNull]
        private static FullChannelDataSet FindChannel([NotNull] IEnumerable<ChannelDataSet> searchSet, [NotNull] string channelName)
        {
            var timeChannelScaling = 0.0;

            foreach (var dataSet in searchSet)
            {
                if (dataSet.ChannelHeader.channelName == Constants.TimeChannelName)
                {
                    timeChannelScaling = double.Parse(dataSet.ChannelHeader.scalingFactor, CultureInfo.GetCultureInfo("en-US").NumberFormat);
                }

                if (dataSet.ChannelHeader.channelName == channelName)
                {
                    dataSet.scaleFactor = timeChannelScaling;
                    return new FullChannelDataSet(dataSet) { StartTime = dataSet.StartTime };
                }
            }

            return null;
        }

        /// <summary>
        /// Looks for the channel in the traces the handler has already loaded and only reads from
        /// disk when none of them has it. Either way, the result is finished with times, names and
        /// a color, and is added to the tab.
        /// </summary>
        [CanBeNull]
        private static FullChannelDataSet AddFullChannelDataSet(
            [NotNull] IOsziTabViewModel osziTabViewModel,
            FullChannelHeader headerInformation,
            string sourceDirectory)
        {
            if (osziTabViewModel == null)
            {
                throw new ArgumentNullException(nameof(osziTabViewModel));
            }

            FullChannelDataSet returnObject = null;
            var sourceIndex = 0;
            var traceFileHandler = osziTabViewModel.TraceFileHandler;

            if (traceFileHandler != null && traceFileHandler.LoadedTraces.Count > 0)
            {
                foreach (TraceDataSet traceDataSet in traceFileHandler.LoadedTraces)
                {
                    // Loaded traces are matched by their global header name, which is the trace
                    // name and module name joined by an underscore. For example, "Run1" and "M1"
                    // give "Run1_M1".
                    string temp = headerInformation.TraceName + "_" + headerInformation.ModuleName;

                    for (int i = 0; i < traceFileHandler.LoadedTraces.Count; i++)
                    {
                        if (traceFileHandler.LoadedTraces[i].TraceHeader.globHeader.traceName == temp)
                        {
                            string nano = traceFileHandler.LoadedTraces[i].TraceHeader.globHeader.time_nspart;
                            returnObject = FindChannel(traceFileHandler.LoadedTraces[i], headerInformation.ChannelName);

                            if (returnObject != null)
                            {
                                for (int j = 1; j < 10; j++)
                                {
                                    if (traceFileHandler.LoadedTraces[i].TraceHeader.globHeader.time_nspart.Length < 9)
                                    {
                                        nano = "0" + nano;
                                    }
                                }

                                var time = traceFileHandler.LoadedTraces[i].TraceHeader.globHeader.time + ":" + nano;

                                returnObject.StartTimeExact = time;

                                if (returnObject != null)
                                {
                                    sourceIndex = i;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Fallback when no loaded trace holds the channel. A handler is created if the tab has
            // none; it is local and is not stored on the view model. The header's bin file is
            // loaded first. If the handler does not then hold exactly one trace, the trace name
            // with ".i16" is tried, or ".r64" when no such .i16 file exists. If there is still not
            // exactly one trace, the method gives null.
            if (returnObject == null)
            {
                if (traceFileHandler == null)
                {
                    traceFileHandler = new TraceFileHandler();
                }

                traceFileHandler.Load(sourceDirectory + headerInformation.binFileName);
                if (traceFileHandler.LoadedTraces.Count != 1)
                {
                    string fileName = headerInformation.TraceName + ".i16";
                    if (!File.Exists(sourceDirectory + fileName))
                    {
                        fileName = headerInformation.TraceName + ".r64";
                    }

                    traceFileHandler.Load(sourceDirectory + fileName);
                    if (traceFileHandler.LoadedTraces.Count != 1)
                    {
                        return null;
                    }
                }

                // On this path sourceIndex is still 0, which matches the first loaded trace
                // searched here.
                returnObject = FindChannel(traceFileHandler.LoadedTraces[0], headerInformation.channelName);

                if (returnObject == null)
                {
                    return null;
                }
            }

            // The exact start time is always rebuilt from the trace the channel was found in. This
            // overwrites any value set in the loop above. The last four digits of time_nspart are
            // dropped and the rest is left-padded with zeros to nine characters. Example:
            // "123456789012" gives "12345678", which becomes "012345678".
            var nanoSParts = string.Empty;
            if (traceFileHandler.LoadedTraces[sourceIndex].TraceHeader.globHeader.time_nspart != null)
            {
                nanoSParts = traceFileHandler.LoadedTraces[sourceIndex].TraceHeader.globHeader.time_nspart.Remove(
                    traceFileHandler.LoadedTraces[sourceIndex].TraceHeader.globHeader.time_nspart.Length - 4,
                    4);
            }

            for (int i = 1; i < 10; i++)
            {
                if (nanoSParts.Length >= 9)
                {
                    break;
                }

                nanoSParts = "0" + nanoSParts;
            }

            var startTimeExact = traceFileHandler.LoadedTraces[sourceIndex].TraceHeader.globHeader.time + ":" + nanoSParts;

            returnObject.StartTimeExact = startTimeExact;

            // The names come from the header. StartTime is replaced by the header's
            // ChannelStartTime, overriding the value copied in FindChannel. The color is taken
            // from ColorManager's free pool, and RemoveTraceChannelCommand can hand it back.
            returnObject.ModuleName = headerInformation.ModuleName;
            returnObject.TraceName = headerInformation.TraceName;
            returnObject.SelectedColor = ColorManager.GetFreeColor();
            returnObject.StartTime = headerInformation.ChannelStartTime;

            // SetTraceDataChanged is called after the add, so the tab reacts with the new entry
            // already in TraceData.
            osziTabViewModel.TraceData.Add(returnObject);
            osziTabViewModel.SetTraceDataChanged();

            return returnObject;
        }
    }
}
