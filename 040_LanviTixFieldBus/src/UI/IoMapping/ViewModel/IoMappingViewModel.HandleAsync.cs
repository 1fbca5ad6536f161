/*
 * Each published EventTypeArgs goes to the synchronous Handle of this view model, and completion
 * is reported at once without looking at the token.
 */
using System.Threading;
using System.Threading.Tasks;
using LanviTix.FieldBus.Implementation;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel
{
    internal sealed partial class IoMappingViewModel
    {
        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(EventTypeArgs message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }
    }
}
