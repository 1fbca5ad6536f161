/*
 * Lets TeachDebugViewModel receive application-context-changed and action-item-executed messages
 * through the asynchronous signature. Both methods call the synchronous Handle overload for their
 * message type and return a completed task. Each message is therefore processed fully, in the
 * order it is delivered, before the publisher continues.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using BelneVel.CoreUtil.Attributes;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using System.Threading;
using System.Threading.Tasks;

namespace UX.LanviTix.ProcessLayer.Common.Path.ViewModels
{
    // Caliburn.Micro 5 delivers published messages through HandleAsync.
    partial class TeachDebugViewModel
    {
        public Task HandleAsync(ApplicationContextChangedMessage message, CancellationToken cancellationToken)
        {
            this.Handle(message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(ActionItemExecutedMessage message, CancellationToken cancellationToken)
        {
            this.Handle(message);
            return Task.CompletedTask;
        }
    }
}
