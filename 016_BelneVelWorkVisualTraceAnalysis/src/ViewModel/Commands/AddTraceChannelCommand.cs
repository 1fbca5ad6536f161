/*
 * Adds a trace channel to the oscilloscope tab by passing a TraceChannelAddContext to
 * CommandHelper.AddTraceChannel. CanExecute requires the view model, the context, its channel
 * header and trace info, and a non-empty trace directory. These are the same fields the helper
 * checks before it does any work.
 */
namespace BelneVel.WorkVisual.Trace.Analysis.ViewModel.Commands
{
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.WorkVisual.Trace.Analysis.util.Contracts;
    using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Contracts;

    public class AddTraceChannelCommand : TypedCommandBase<TraceChannelAddContext>
    {
        private readonly IOsziTabViewModel osziTabViewModel;

        public AddTraceChannelCommand(IOsziTabViewModel osziTabViewModel)
        {
            this.osziTabViewModel = osziTabViewModel;
        }

        public override bool CanExecute(TraceChannelAddContext traceChannelAddContext)
        {
            return osziTabViewModel != null && traceChannelAddContext != null && traceChannelAddContext.FullChannelHeader != null
                   && traceChannelAddContext.TraceInfo != null && !string.IsNullOrEmpty(traceChannelAddContext.TraceDirectory);
        }

        /// <summary>
        /// The returned data set, or null, is thrown away, because the helper has already added it
        /// to the tab's TraceData.
        /// </summary>
        public override void Execute(TraceChannelAddContext traceChannelAddContext)
        {
            CommandHelper.AddTraceChannel(osziTabViewModel, traceChannelAddContext);
        }
    }
}
