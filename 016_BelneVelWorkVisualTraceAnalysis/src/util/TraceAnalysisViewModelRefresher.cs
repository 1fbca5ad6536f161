/*
 * Brings the files tab and oscilloscope tab view models in line with a channel header refresh
 * result. RefreshFilesTabViewModel removes deleted channels from both tabs and swaps refreshed
 * headers into the selected channel list, in place or appended. It then reloads the files tab's
 * trace info when its trace was refreshed. RefreshOsziTabViewModel visits each distinct refreshed
 * trace, rebuilds its info adapter tree while restoring checked motion points, then reloads
 * channels already on the graph and copies their old display settings onto the new data sets.
 * Trace info files are read from directory, trace name and Constants.TraceResultEnding joined with
 * no separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.WorkVisual.Trace.Analysis.TraceFileImporter;
using BelneVel.WorkVisual.Trace.Analysis.util.Contracts;
using BelneVel.WorkVisual.Trace.Analysis.util.DataSets;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Commands;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Analysis.util
{
	public class TraceAnalysisViewModelRefresher : ITraceAnalysisViewModelRefresher
	{
		public void RefreshFilesTabViewModel([NotNull] FilesTabViewModel filesTabViewModel, [NotNull] FullChannelHeaderRefreshResult refreshedResult)
		{
			if (filesTabViewModel == null)
				throw new ArgumentNullException("filesTabViewModel");

			if (refreshedResult == null)
				throw new ArgumentNullException("refreshedResult");
			
			// Channels are reconciled first, whether or not a trace is loaded; the trace info step
			// below reads TraceInfo.TraceName, so it runs only when a trace is loaded.
			RefreshFilesTabViewModelChannels(refreshedResult, filesTabViewModel);

			if (filesTabViewModel.TraceInfo == null)
			{
				return;
			}

			RefreshFilesTabViewModelTraceInfo(refreshedResult, filesTabViewModel);
		}

        public void RefreshOsziTabViewModel([NotNull] IOsziTabViewModel osziTabViewModel, FullChannelHeaderRefreshResult refreshedResult, TraceInfo currentTraceInfo, string traceDirectory)
        {
            if (osziTabViewModel == null)
                throw new ArgumentNullException("osziTabViewModel");

            // The file path is built by plain concatenation, so the directory must already end
            // with a separator.
            if (String.IsNullOrEmpty(traceDirectory))
                throw new ArgumentException("traceDirectory is null or empty");

            var reader = new Reader();

            foreach (var traceName in GetRefreshedTraces(refreshedResult))
			{
				TraceInfo traceInfo;

				// The trace already shown is reused when names match ignoring case, instead of
				// reading its file again.
				if (currentTraceInfo != null && String.Equals(currentTraceInfo.TraceName, traceName, StringComparison.InvariantCultureIgnoreCase))
				{
					traceInfo = currentTraceInfo;
				}
				else
				{
					traceInfo = reader.readTraceInfo($"{traceDirectory}{traceName}{Constants.TraceResultEnding}");
				}

				// Traces whose info the reader returns as null are skipped entirely, so neither
				// their adapter nor their data is refreshed.
				if (traceInfo == null)
				    continue;

                // The adapter tree is rebuilt before the channel data of the same trace is
                // reloaded.
                RefreshOsziTabViewModelTraceInfoAdapter(osziTabViewModel, traceInfo);

                RefreshOsziTabViewModelTraceData(refreshedResult, traceInfo, osziTabViewModel, traceDirectory);
            }
        }

		#region private methods

		private static void RefreshFilesTabViewModelChannels(FullChannelHeaderRefreshResult refreshedResult, FilesTabViewModel filesTabViewModel)
		{
			// The oscilloscope tab is reached through the files tab's parent, so removed channels
			// disappear from both tabs.
			var osziTabViewModel = filesTabViewModel.Parent.OsziTabVM;

			if (refreshedResult.RemovedFullChannelHeaders != null && refreshedResult.RemovedFullChannelHeaders.Any())
			{
				foreach (var removedFullChannelHeader in refreshedResult.RemovedFullChannelHeaders)
				{
					RemoveChannel(filesTabViewModel, removedFullChannelHeader, osziTabViewModel);
				}
			}

			if (refreshedResult.RefreshedFullChannelHeaders == null)
				return;

			// Removal runs first, so the selected list no longer holds deleted channels when
			// refreshed headers are merged in.
			RefreshCurrentSelectedChannels(refreshedResult, filesTabViewModel.SelectedChannels);
		}

		private static void RefreshCurrentSelectedChannels(FullChannelHeaderRefreshResult refreshedResult,
		                                                   IList<FullChannelHeader> currentSelectedChannels)
		{
			// Copied to a list because matched headers are taken out of it below, leaving only new
			// ones to append. Example: selected [A in f1, B in f1, C in f2] and refreshed [A' in
			// f1, D in f1]. A is replaced by A' at index 0, B is dropped, C is untouched and D is
			// appended, giving [A', C, D].
			var refreshedFullChannelHeaders = refreshedResult.RefreshedFullChannelHeaders.ToList();

			// Paths are lowercased and deduplicated so files are grouped ignoring case; headers
			// without a data file path take no part.
			var datFiles =
				refreshedFullChannelHeaders
					.Where(c => { return c.DatFileFullPath != null; })
					.Select(c => { return c.DatFileFullPath.ToLower(); }).Distinct();

			var selectedChannelsToRemove = new List<FullChannelHeader>();

			foreach (var file in datFiles)
			{
				// AddRange runs the query at once, so the selected list is not being enumerated
				// when it is modified below.
				selectedChannelsToRemove.AddRange(
					currentSelectedChannels.Where(
						selectedChannel => selectedChannel.DatFileFullPath.ToLower() == file));
			}

			foreach (var selectedChannelToRemove in selectedChannelsToRemove)
			{
				// A match needs the same ToString text and an exactly equal data file path; unlike
				// the grouping above, case matters here.
				var channelInRefreshResult =
					refreshedFullChannelHeaders.FirstOrDefault(
						channelHeader =>
						channelHeader.ToString() == selectedChannelToRemove.ToString() &&
						channelHeader.DatFileFullPath == selectedChannelToRemove.DatFileFullPath);

				if (channelInRefreshResult != null)
				{
					// Removing and inserting at the same index keeps the channel's position in the
					// selection.
					var index = currentSelectedChannels.IndexOf(selectedChannelToRemove);

					currentSelectedChannels.RemoveAt(index);
					currentSelectedChannels.Insert(index, channelInRefreshResult);

					// The consumed header is taken out so it is not appended a second time below.
					refreshedFullChannelHeaders.Remove(channelInRefreshResult);
				}
				else
				{
					// Selected channels of a refreshed file that have no counterpart in the result
					// are dropped.
					currentSelectedChannels.Remove(selectedChannelToRemove);
				}
			}

			// What is left are headers of refreshed files that were not selected before; they are
			// added at the end.
			foreach (var fullChannelHeader in refreshedFullChannelHeaders)
			{
			    currentSelectedChannels.Add(fullChannelHeader);
			}
		}

		private static void RemoveChannel(FilesTabViewModel filesTabViewModel, FullChannelHeader toRemove, IOsziTabViewModel osziTabViewModel)
		{
			// The files tab drops the channel first. The oscilloscope tab removal then also
			// removes its info adapter and frees its color, and it is skipped when the command
			// refuses the context.
			filesTabViewModel.RemoveTraceChannel(toRemove, false);

			var channelRemoveContext = CreateNewTraceChannelRemoveContext(toRemove, true, true);
			if (!osziTabViewModel.RemoveTraceChannelCommand.CanExecute(channelRemoveContext))
				return;

			osziTabViewModel.RemoveTraceChannelCommand.Execute(channelRemoveContext);
		}

		private static void RefreshFilesTabViewModelTraceInfo(FullChannelHeaderRefreshResult refreshedResult, FilesTabViewModel filesTabViewModel)
		{
			if (refreshedResult.RefreshedFullChannelHeaders == null)
				return;

			// The files tab's trace is reloaded only when it is among the refreshed traces,
			// compared ignoring case, and it is read from the files tab's own directory.
			var refreshedTrace =
				GetRefreshedTraces(refreshedResult)
					.FirstOrDefault(trace => String.Equals(filesTabViewModel.TraceInfo.TraceName, trace, StringComparison.InvariantCultureIgnoreCase));

		    if (String.IsNullOrEmpty(refreshedTrace))
		        return;

		    var reader = new Reader();

			filesTabViewModel.TraceInfo = reader.readTraceInfo($"{filesTabViewModel.TraceDirectory}{refreshedTrace}{Constants.TraceResultEnding}");
		}

		/// <summary>
		/// Collects the trace names of the refreshed headers once each, in order of first
		/// appearance. List.Contains uses default string equality, so names differing only in case
		/// stay separate. With no refreshed headers the list is empty.
		/// </summary>
		private static IEnumerable<string> GetRefreshedTraces(FullChannelHeaderRefreshResult refreshedResult)
		{
			var refreshedTraces = new List<string>();

			if (refreshedResult.RefreshedFullChannelHeaders == null)
				return refreshedTraces;

			foreach (var header in refreshedResult.RefreshedFullChannelHeaders)
			{
				if (!refreshedTraces.Contains(header.TraceName))
				{
					refreshedTraces.Add(header.TraceName);
				}
			}

			return refreshedTraces;
		}

		private static void RefreshOsziTabViewModelTraceInfoAdapter(IOsziTabViewModel osziTabViewModel,
                                                                    TraceInfo traceInfo)
		{
			if (osziTabViewModel == null)
				return;

			// ToList is required because the iterator is lazy; otherwise it would read the adapter
			// tree after the removal below and find nothing checked.
			var oldCheckedTraceMotionInfoAdapters = 
                GetCheckedTraceMotionInfoAdapters(osziTabViewModel, traceInfo.TraceName).ToList();

			CommandHelper.RemoveInfoAdapterFromTraceInfo(osziTabViewModel, traceInfo.TraceName);

			// The new adapter tree holds new objects, so previously checked motion points are
			// matched by value and checked again.
			var createdVm = CommandHelper.AddNewCreatedTraceInfoAdapterToTraceInfo(osziTabViewModel, traceInfo);

			if (createdVm == null || createdVm.CheckableChildren == null)
				return;

			if (!oldCheckedTraceMotionInfoAdapters.Any())
				return;

			foreach (var traceMotionInfoAdapter in oldCheckedTraceMotionInfoAdapters)
			{
				// This call resolves to the typed Equals below rather than object.Equals, because
				// its parameter types match the arguments more closely.
				var correspondingTmiAdapter =
					createdVm.CheckableChildren.OfType<TraceMotionInfoAdapter>()
						.FirstOrDefault(adapter => Equals(adapter, traceMotionInfoAdapter));

				if (correspondingTmiAdapter != null)
				{
					// refresh IsChecked flag
					correspondingTmiAdapter.IsChecked = true;

					// refresh IsExpanded flag
					correspondingTmiAdapter.IsExpanded = traceMotionInfoAdapter.IsExpanded;

					// Points the command refuses stay checked and expanded but are not drawn.
					var canExecute = osziTabViewModel.AddTraceMotionInfoPointToGraphCommand.CanExecute(correspondingTmiAdapter);
					if (!canExecute)
					{
						continue;
					}

					osziTabViewModel.AddTraceMotionInfoPointToGraphCommand.Execute(correspondingTmiAdapter);
				}
			}
		}

		/// <summary>
		/// Compares two trace motion info adapters considering their visualization properties (e.g. DisplayName)
		/// </summary>
		/// <returns><c>true</c> if the adapter objects are equal considering the visualization properties.</returns>
		private static bool Equals(TraceMotionInfoAdapter first,
                                   TraceMotionInfoAdapter second)
		{
			// All five values must agree; Time and EndTime are compared with their own Equals and
			// the rest with ==.
			if (first.DisplayName == second.DisplayName &&
				first.Signal == second.Signal &&
				first.Time.Equals(second.Time) &&
				first.EndTime.Equals(second.EndTime) &&
				first.HasEndTime == second.HasEndTime)
			{
				return true;
			}

			return false;
		}

		private static IEnumerable<TraceMotionInfoAdapter> GetCheckedTraceMotionInfoAdapters(IOsziTabViewModel osziTabViewModel,
                                                                                             string traceInfoTraceName)
        {
            // The trace's adapter is found by exact DisplayName equality with the trace name; this
            // body runs only when the result is enumerated.
            var traceInfoAdapter = osziTabViewModel.TraceInfo.FirstOrDefault(ia => ia.DisplayName == traceInfoTraceName);

            if (traceInfoAdapter == null || traceInfoAdapter.CheckableChildren == null || !traceInfoAdapter.CheckableChildren.Any())
            {
                yield break;
            }

            // get traceMotionInfoAdapters in traceInfoAdapter that are checked 
            var checkedTraceMotionInfoAdapters = 
                traceInfoAdapter.CheckableChildren.OfType<TraceMotionInfoAdapter>()
                    .Where(child => child.IsChecked.HasValue && child.IsChecked.Value);

            // Children whose IsChecked is null count as unchecked.
            foreach (var checkedTraceMotionInfoAdapter in checkedTraceMotionInfoAdapters)
            {
                yield return checkedTraceMotionInfoAdapter;
            }
        }

        private static void RefreshOsziTabViewModelTraceData(FullChannelHeaderRefreshResult refreshedResult,
                                                             TraceInfo traceInfo,
                                                             IOsziTabViewModel osziTabViewModel,
                                                             string traceDirectory)
        {
            if (osziTabViewModel == null)
                return;

            if (refreshedResult.RefreshedFullChannelHeaders == null  || 
                !refreshedResult.RefreshedFullChannelHeaders.Any())
                return;

            // The loaded data sets are copied before memory is cleared, so their display settings
            // survive to be applied to the reloaded sets.
            var traceData = osziTabViewModel.TraceData.ToList();

            osziTabViewModel.RemoveLoadedTraceFilesFromMemory();

            // Only headers of the trace being visited are used, with names compared by exact
            // equality.
            var allChannelHeadersFromTraceToAdd =
                    refreshedResult.RefreshedFullChannelHeaders.Where(h => h.TraceName == traceInfo.TraceName);

            var traceChannelAddContext = new TraceChannelAddContext { TraceDirectory = traceDirectory, TraceInfo = traceInfo };

            // Only channels already loaded, matched by channel name and bin file name, are
            // reloaded; refreshed headers that were not on the graph are not added.
            foreach (var fullChannelHeaderToAdd in allChannelHeadersFromTraceToAdd)
            {
                // find loaded channel which represents the channel header which needs to be added
                var tdWhichNeedsToBeRefreshed = traceData.FirstOrDefault(x =>
                    x.ChannelHeader.channelName == fullChannelHeaderToAdd.ChannelName &&
                    x.ChannelHeader.binFileName == fullChannelHeaderToAdd.binFileName);

                // TD which need to be refreshed exists, now refresh the data
                if (tdWhichNeedsToBeRefreshed != null)
                {
                    // Both flags false keep the info adapter and the channel color while the old
                    // data is removed.
                    var traceChannelRemoveContext = CreateNewTraceChannelRemoveContext(fullChannelHeaderToAdd, false, false);

                    if (osziTabViewModel.RemoveTraceChannelCommand.CanExecute(traceChannelRemoveContext))
                    {
                        osziTabViewModel.RemoveTraceChannelCommand.Execute(traceChannelRemoveContext);

                        traceChannelAddContext.FullChannelHeader = fullChannelHeaderToAdd;

                        var fullChannelDataSet = CommandHelper.AddTraceChannel(osziTabViewModel, traceChannelAddContext);

                        // Settings are copied only when the new data set has the same trace,
                        // module and channel name as the header; a null result is skipped.
                        if (ChannelIsEqual(fullChannelDataSet, fullChannelHeaderToAdd))
                        {
                            RefreshFullChannelDataSet(fullChannelDataSet, tdWhichNeedsToBeRefreshed);
                        }
                    }
                }
            }
        }
        
        private static TraceChannelRemoveContext CreateNewTraceChannelRemoveContext([NotNull] FullChannelHeader fullChannelHeaderToAdd, bool shouldInfoAdapterBeRemoved, bool shouldChannelColorBeFreed)
		{
			// The channel is identified by channel name, bin file name and trace name; the two
			// flags are passed to the constructor.
			return new TraceChannelRemoveContext(shouldInfoAdapterBeRemoved, shouldChannelColorBeFreed)
			{
				ChannelName = fullChannelHeaderToAdd.ChannelName,
				BinFileName = fullChannelHeaderToAdd.binFileName,
				TraceName = fullChannelHeaderToAdd.TraceName
			};
		}

		private static void RefreshFullChannelDataSet([NotNull] FullChannelDataSet toRefresh, [NotNull] FullChannelDataSet refreshData)
		{
			// Copies ten display settings from the old set onto the reloaded one; the loaded data
			// itself is left as it is.
			toRefresh.Activated = refreshData.Activated;
			toRefresh.SelectedUnit = refreshData.SelectedUnit;
			toRefresh.LineStrength = refreshData.LineStrength;
			toRefresh.Scaling = refreshData.Scaling;
			toRefresh.SelectedColor = refreshData.SelectedColor;
			toRefresh.RenderPoints = refreshData.RenderPoints;
			toRefresh.DisplayRMS = refreshData.DisplayRMS;
			toRefresh.RenderStairs = refreshData.RenderStairs;
			toRefresh.OffsetX = refreshData.OffsetX;
			toRefresh.OffsetY = refreshData.OffsetY;
		}

		private static bool ChannelIsEqual([CanBeNull] FullChannelDataSet fullChannelDataSet, [CanBeNull] FullChannelHeader fullChannelHeader)
		{
			if (fullChannelDataSet == null)
			{
				return false;
			}

			if (fullChannelHeader == null)
			{
				return false;
			}

			// Names are compared with exact, case-sensitive string equality.
			return fullChannelDataSet.TraceName == fullChannelHeader.TraceName &&
				fullChannelDataSet.ModuleName == fullChannelHeader.ModuleName &&
				fullChannelDataSet.ChannelName == fullChannelHeader.ChannelName;
        }
        #endregion
    }
}
