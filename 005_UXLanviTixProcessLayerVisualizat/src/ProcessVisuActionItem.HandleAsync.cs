/*
 * Passes the executed-action message to the synchronous Handle overload and returns a completed
 * task once that overload has run.
 */
using TelveVo.UX.Shared;
using System.Threading;
using System.Threading.Tasks;

partial class ProcessVisuActionItem
{
    // Caliburn.Micro 5 delivers published messages through HandleAsync.
    public Task HandleAsync(ActionItemExecutedMessage message, CancellationToken cancellationToken)
    {
        Handle(message);
        return Task.CompletedTask;
    }
}
