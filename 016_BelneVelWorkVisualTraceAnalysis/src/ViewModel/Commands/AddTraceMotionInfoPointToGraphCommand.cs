/*
 * Given a trace motion info adapter, this command has the oszi tab's painter draw that adapter's
 * point on the tab's chart plotter with a single magenta brush. It then asks the tab for a delayed
 * graph update rather than redrawing at once.
 */
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Contracts;
using Colors = System.Windows.Media.Colors;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;

namespace BelneVel.WorkVisual.Trace.Analysis.ViewModel.Commands
{
    public class AddTraceMotionInfoPointToGraphCommand : TypedCommandBase<TraceMotionInfoAdapter>
    {
        private readonly IOsziTabViewModel osziTabViewModel;
        /// <summary>
        /// The command creates this brush once and reuses it for every point it adds, so all added
        /// points share one colour.
        /// </summary>
        private readonly System.Windows.Media.Brush traceMotionInfoBrush = new SolidColorBrush(Colors.Magenta);

        public AddTraceMotionInfoPointToGraphCommand(IOsziTabViewModel osziTabViewModel)
        {
            this.osziTabViewModel = osziTabViewModel;
        }

        public override void Execute(TraceMotionInfoAdapter parameter)
        {
            this.osziTabViewModel.TraceMotionInfoGraphPainter.AddTraceMotionInfoAdapterToGraph(
                this.osziTabViewModel.ChartPlotter, parameter, this.traceMotionInfoBrush);
            // Points added in quick succession are handled by the tab's pending timer, so the
            // graph can redraw once for all of them.
            this.osziTabViewModel.StartDelayedGraphUpdate();
        }
    }
}
