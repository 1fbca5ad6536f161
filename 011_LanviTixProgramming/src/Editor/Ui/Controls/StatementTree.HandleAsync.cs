using System;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Editor.Ui.Controls
{
    partial class StatementTree
    {
        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(ActionItemExecutingMessage message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }

        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(ActionItemExecutedMessage message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }

        // Caliburn.Micro 5 asks through CanCloseAsync; like CanClose, the tree does not take part in closing.
        Task<bool> IGuardClose.CanCloseAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }
    }
}
