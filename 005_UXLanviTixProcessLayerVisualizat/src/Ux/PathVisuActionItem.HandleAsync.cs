/*
 * Passes the action-executed, teaching-started and teaching-stopped messages to their synchronous
 * Handle overloads. Each handler finishes before the completed task is returned, so no work is
 * deferred and the token plays no part.
 */
using UX.LanviTix.ProcessLayer.Shared.EventAggregatorMessages;
using TelveVo.UX.Shared;
using System.Threading;
using System.Threading.Tasks;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Ux
{
    partial class PathVisuActionItem
    {
        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(ActionItemExecutedMessage message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }

        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(TeachingStartedMessage message, CancellationToken cancellationToken)
        {
            // An exception from Handle propagates synchronously to the caller instead of being
            // stored in the returned task.
            Handle(message);
            return Task.CompletedTask;
        }

        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(TeachingStoppedMessage message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }
    }
}
