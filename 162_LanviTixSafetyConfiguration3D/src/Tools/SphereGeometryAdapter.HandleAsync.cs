/*
 * Routes sphere list selection and highlight messages from the asynchronous handler contract to
 * the synchronous Handle overloads, returning completed tasks.
 */
using System.Threading;
using System.Threading.Tasks;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;

namespace LanviTix.SafetyConfiguration._3D.Tools
{
    // Caliburn.Micro 5 delivers published messages through HandleAsync.
    public sealed partial class SphereGeometryAdapter
    {
        public Task HandleAsync(ToolSphereListSelectionMessage message, CancellationToken cancellationToken)
        {
            // Handle finishes before the task is returned, so awaiting it adds no delay; the token
            // is not read.
            Handle(message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(ToolSphereListHighlightMessage message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }
    }
}
