/*
 * Routes the directory and program rename requests to the synchronous Handle overloads. Each call
 * finishes Handle before returning an already completed task, and cancellation is never checked.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using LanviTix.Programming.Menu;
using LanviTix.Programming.Messages;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Tree;
using BelneVel.Krl2.Io;
using TelveVo.UX.Shared;
using System.Threading;
using System.Threading.Tasks;

namespace LanviTix.Programming.Editor.Ui.Models
{
    partial class ProgramExplorerInteractionHandler
    {
        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(DirectoryRenameRequestMessage message, CancellationToken cancellationToken)
        {
            // An exception from Handle propagates synchronously to whoever calls HandleAsync.
            Handle(message);
            return Task.CompletedTask;
        }

        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(ProgramRenameRequestMessage message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }
    }
}
