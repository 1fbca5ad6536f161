/*
 * Each published EventType goes to the synchronous Handle of this panel, and the returned task is
 * already complete when Handle finishes.
 */
using System.Threading;
using System.Threading.Tasks;
using LanviTix.FieldBus.Enum;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel
{
    internal partial class IoTreePanelViewModel
    {
        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(EventType message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }
    }
}
