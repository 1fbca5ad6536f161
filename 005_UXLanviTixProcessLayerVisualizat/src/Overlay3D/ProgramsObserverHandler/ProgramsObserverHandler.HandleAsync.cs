/*
 * Routes three messages (interaction begin, interaction end and the path visualization
 * configuration change) into their synchronous Handle overloads, returning completed tasks.
 */
using UX.LanviTix.ProcessLayer.Shared.EventAggregatorMessages;
using TelveVo.Create3D;
using System.Threading;
using System.Threading.Tasks;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProgramsObserverHandler
{
    partial class ProgramsObserverHandler
    {
        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(BeginInteractionMessage message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }

        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(EndInteractionMessage message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }

        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(PathVisualizationConfigurationChangedMessage message, CancellationToken cancellationToken)
        {
            // Because the method is not async, an exception from Handle escapes before any task is
            // returned, so it reaches the caller directly instead of being stored in a task.
            Handle(message);
            return Task.CompletedTask;
        }
    }
}
