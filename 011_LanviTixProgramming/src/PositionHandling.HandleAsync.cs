/*
 * Connects the asynchronous message interface to the synchronous Handle overloads for the begin
 * and end interaction messages. Each HandleAsync runs the matching Handle call to completion on
 * the caller's thread and then returns a task that is already complete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Landalia.Logging;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Statements;
using System.Threading;
using System.Threading.Tasks;

namespace LanviTix.Programming
{
    partial class PositionHandling
    {
        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(BeginInteractionMessage message, CancellationToken cancellationToken)
        {
            // The cancellation token is never checked. By the time the task is returned, all of
            // Handle's work has already run.
            Handle(message);
            return Task.CompletedTask;
        }

        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(EndInteractionMessage message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }
    }
}
