/*
 * Adapts the class's synchronous Handle methods to asynchronous delivery for signal behaviors and
 * event-type arguments.
 */
namespace LanviTix.FieldBus.Wov.Implementation.Command
{
    using System.Threading;
    using System.Threading.Tasks;
    using LanviTix.FieldBus.Behavior;
    using LanviTix.FieldBus.Implementation;

    public partial class UpdateWovAfterDeleteSignalBehaviorCommand
    {
        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(ISignalBehavior message, CancellationToken cancellationToken)
        {
            // Handle finishes before the completed task is returned, so an exception from it
            // leaves HandleAsync directly rather than through the task.
            this.Handle(message);
            return Task.CompletedTask;
        }

        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(EventTypeArgs message, CancellationToken cancellationToken)
        {
            this.Handle(message);
            return Task.CompletedTask;
        }
    }
}
