/*
 * Takes one motion point off the chart by passing it to the tab's TraceMotionInfoGraphPainter. It
 * then asks the tab for a delayed graph update instead of redrawing straight away.
 */
namespace BelneVel.WorkVisual.Trace.Analysis.ViewModel.Commands
{
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Adapters;
    using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Contracts;

    public class RemoveTraceMotionInfoPointFromGraphCommand : TypedCommandBase<TraceMotionInfoAdapter>
    {
        private readonly IOsziTabViewModel osziTabViewModel;

        public RemoveTraceMotionInfoPointFromGraphCommand(IOsziTabViewModel osziTabViewModel)
        {
            this.osziTabViewModel = osziTabViewModel;
        }

        public override void Execute(TraceMotionInfoAdapter parameter)
        {
            osziTabViewModel.TraceMotionInfoGraphPainter.RemoveTraceMotionInfoAdapterFromGraph(osziTabViewModel.ChartPlotter, parameter);
            osziTabViewModel.StartDelayedGraphUpdate();
        }
    }
}
