/*
 * Connects the asynchronous message interface for the suppress-position-jog message to its
 * synchronous Handle overload. The work runs on the caller's thread before a completed task is
 * returned, so awaiting it never yields.
 */
using System.Threading;
using System.Threading.Tasks;

namespace LanviTix.Programming.PropertyEditor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using Caliburn.Micro;
    using LanviTix.Programming.Messages;
    using LanviTix.Programming.PropertyEditor.ViewModels;
    using LanviTix.ProgrammingCore.Conversion;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;
    using TelveVo.UX.Shared.Reflection;
    partial class ComponentEditorSecondaryLayoutInterceptor
    {
        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(SuppressPositionJog message, CancellationToken cancellationToken)
        {
            // The token is ignored, so Handle always runs in full.
            Handle(message);
            return Task.CompletedTask;
        }
    }
}
