/*
 * Lets MainProgramEditorHandler receive ActionItemExecutingMessage and SaveKrlFilesRequest through
 * the asynchronous handler signature. Both calls run the matching synchronous Handle on the
 * calling thread and then return Task.CompletedTask.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using Caliburn.Micro;
using Landalia.Logging;
using LanviTix.Programming.Editor.Ui;
using LanviTix.Programming.Editor.Ui.Controls;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.Editors.Common;
using BelneVel.Editors.Krl;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using System.Threading;
using System.Threading.Tasks;

namespace LanviTix.Programming.Editor
{
    partial class MainProgramEditorHandler
    {
        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(ActionItemExecutingMessage message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }

        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(SaveKrlFilesRequest message, CancellationToken cancellationToken)
        {
            // The save request is handled completely before the task is returned, so a caller
            // awaiting it sees the work already done. The cancellation token is ignored.
            Handle(message);
            return Task.CompletedTask;
        }
    }
}
