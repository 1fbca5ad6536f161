/*
 * Both published message types go to the synchronous Handle overloads of this class: an EventType,
 * and a tree panel paired with its selected node wrappers.
 */
using System.Threading;
using System.Threading.Tasks;
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.UI.IoMapping.Interface;
using LanviTix.FieldBus.UI.IoMapping.ViewModel.Selection;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel
{
    internal partial class IoConnectionPanelViewModel
    {
        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(EventType message, CancellationToken cancellationToken)
        {
            Handle(message);
            // Handle has already run when this completed task is returned, and the cancellation
            // token is not consulted.
            return Task.CompletedTask;
        }

        public Task HandleAsync(System.Tuple<IIoTreePanelViewModel, ISelectionWrapper<ITreeNodeWrapper>[]> message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }
    }
}
