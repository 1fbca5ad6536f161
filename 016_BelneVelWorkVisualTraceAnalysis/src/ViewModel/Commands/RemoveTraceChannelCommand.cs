/*
 * Removes one channel from the oscilloscope tab's TraceData, chosen by channel name and bin file
 * name. It can also return the channel's color to ColorManager, and it notifies the tab of the
 * change. When no remaining entry belongs to the same trace and the context asks for it,
 * CommandHelper also removes that trace's tree node and its motion points from the chart.
 */
namespace BelneVel.WorkVisual.Trace.Analysis.ViewModel.Commands
{
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.WorkVisual.Trace.Analysis.TraceFileImporter;
    using BelneVel.WorkVisual.Trace.Analysis.util;
    using BelneVel.WorkVisual.Trace.Analysis.util.Contracts;
    using BelneVel.WorkVisual.Trace.Analysis.util.DataSets;
    using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Contracts;
    using ChannelHeader = Landalia.Trace.Core.FileReader.ChannelHeader;

    public class RemoveTraceChannelCommand : TypedCommandBase<TraceChannelRemoveContext>
    {
        private readonly IOsziTabViewModel osziTabViewModel;

        public RemoveTraceChannelCommand(IOsziTabViewModel osziTabViewModel)
        {
            this.osziTabViewModel = osziTabViewModel;
        }

        public override bool CanExecute(TraceChannelRemoveContext traceChannelRemoveContext)
        {
            return osziTabViewModel != null && traceChannelRemoveContext != null && !string.IsNullOrEmpty(traceChannelRemoveContext.ChannelName)
                   && !string.IsNullOrEmpty(traceChannelRemoveContext.BinFileName) && !string.IsNullOrEmpty(traceChannelRemoveContext.TraceName);
        }

        public override void Execute(TraceChannelRemoveContext traceChannelRemoveContext)
        {
            // The headers are copied in TraceData order, so an index in this list is also the
            // index of the same entry in TraceData; RemoveChannelHeader relies on that.
            var channelHeaders = osziTabViewModel.TraceData.Select(data => data.ChannelHeader).ToList();
            // Only the first match is removed, so a later entry with the same channel name and bin
            // file name stays.
            ChannelHeader channelHeaderToRemove = channelHeaders.FirstOrDefault(
                header => header.channelName == traceChannelRemoveContext.ChannelName
                            && header.binFileName == traceChannelRemoveContext.BinFileName);
            if (channelHeaderToRemove != null)
            {
                RemoveChannelHeader(
                    channelHeaders,
                    channelHeaderToRemove,
                    traceChannelRemoveContext.ShouldChannelColorBeFreed);
            }

            // This check runs even when no channel matched, so a trace with no channels left can
            // still lose its tree node.
            if (osziTabViewModel.TraceData.All(channelHeader => channelHeader.TraceName != traceChannelRemoveContext.TraceName)
                && traceChannelRemoveContext.ShouldInfoAdapterBeRemovedFromTraceInfo)
            {
                // no channeldata for this traceinfo is loaded anymore and the tracedata should also be removed
                CommandHelper.RemoveInfoAdapterFromTraceInfo(osziTabViewModel, traceChannelRemoveContext.TraceName);
            }
        }

        private void RemoveChannelHeader(IList<ChannelHeader> channelHeaders, ChannelHeader channelHeaderToRemove, bool shouldChannelColorBeFreed)
        {
            int index = channelHeaders.IndexOf(channelHeaderToRemove);
            // ColorManager.FreeColor only takes back colors from its predefined pool, so a
            // randomly generated color is simply dropped.
            if (shouldChannelColorBeFreed)
            {
                ColorManager.FreeColor(osziTabViewModel.TraceData[index].SelectedColor);
            }

            osziTabViewModel.TraceData.RemoveAt(index);

            osziTabViewModel.SetTraceDataChanged();
        }
    }
}
