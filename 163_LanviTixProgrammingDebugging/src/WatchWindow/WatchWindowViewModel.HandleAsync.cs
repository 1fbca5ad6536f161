/*
 * Passes a variable highlight request from the asynchronous handler contract to the synchronous
 * Handle and returns a completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Debugging.VariableMonitoring;

namespace LanviTix.Programming.Debugging.WatchWindow
{
    public partial class WatchWindowViewModel
    {
        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(RequestHighlightMessage<IVariableReference> message, CancellationToken cancellationToken)
        {
            // Completes before returning; the cancellation token plays no part.
            Handle(message);
            return Task.CompletedTask;
        }
    }
}
