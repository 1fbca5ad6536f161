/*
 * Bridges asynchronous message delivery to the synchronous Handle overloads: Handle runs at once
 * on the calling thread, and a completed task is returned. The token is never read, and exceptions
 * from Handle are thrown directly rather than stored in the task.
 */
using System.Threading;
using System.Threading.Tasks;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.UI
{
    partial class KLibCollisionDetectionEditViewModel
    {
        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(TelveVo.Create3D.ApplicationContextChangedMessage message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }

        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(TelveVo.UX.Shared.ActionItemExecutedMessage message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }
    }
}
