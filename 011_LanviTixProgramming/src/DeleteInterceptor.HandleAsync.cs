/*
 * Adapts ActionItemExecutingMessage and ActionItemExecutedMessage to the asynchronous handler
 * signature by running the synchronous Handle overloads to completion and returning a finished
 * task.
 */
using Caliburn.Micro;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using System.Threading;
using System.Threading.Tasks;

namespace LanviTix.Programming
{
    partial class DeleteInterceptor
    {
        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(ActionItemExecutingMessage message, CancellationToken cancellationToken)
        {
            // The token is never read, and an exception from Handle escapes from HandleAsync
            // itself rather than through the returned task.
            Handle(message);
            return Task.CompletedTask;
        }

        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(ActionItemExecutedMessage message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }
    }
}
