/*
 * Adapts the async callback to the synchronous Handle overload: the message is fully handled
 * before the method returns, so the returned task is already complete.
 */
using UX.LanviTix.ProcessLayer.Shared;
using TelveVo.UX.Shared;
using System.Threading;
using System.Threading.Tasks;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath
{
    partial class SnapperPipelinePathVizualizerBase
    {
        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(RequestActionAbortMessage message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }
    }
}
