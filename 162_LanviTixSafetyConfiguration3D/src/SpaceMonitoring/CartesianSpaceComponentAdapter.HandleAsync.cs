/*
 * Meets the asynchronous message handler contract by running the synchronous Handle for a
 * list-highlight message and returning an already completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;

namespace LanviTix.SafetyConfiguration._3D.SpaceMonitoring
{
    // Caliburn.Micro 5 delivers published messages through HandleAsync.
    public sealed partial class CartesianSpaceComponentAdapter
    {
        public Task HandleAsync(SpaceListHighlightMessage message, CancellationToken cancellationToken)
        {
            // Runs to the end before returning; the cancellation token is never checked.
            Handle(message);
            return Task.CompletedTask;
        }
    }
}
