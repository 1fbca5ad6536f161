/*
 * Connects DebugStagesHandler to five published messages: snapper changed, command panel shown,
 * action abort requested, teaching stopped and teaching started. Every HandleAsync forwards to the
 * synchronous Handle overload for the same message type and returns a completed task. Each message
 * is therefore fully processed before the publisher continues, and the handler sees messages in
 * exactly the order they are delivered to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using Landalia.Logging;
using LanviTix.Properties;
using LanviTix.Properties.Editors.ActionBar.Data;
using UX.LanviTix.ProcessLayer.Common.Path.ViewModels;
using UX.LanviTix.ProcessLayer.Shared.EventAggregatorMessages;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers;
using UX.LanviTix.ProcessLayer.Common.Path.Extensions;
using System.Threading;
using System.Threading.Tasks;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements
{
    // Caliburn.Micro 5 delivers published messages through HandleAsync.
    public partial class DebugStagesHandler
    {
        public Task HandleAsync(SnapperChangedMessage message, CancellationToken cancellationToken)
        {
            this.Handle(message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(CommandPanelShowMessage message, CancellationToken cancellationToken)
        {
            this.Handle(message);
            return Task.CompletedTask;
        }

        /// <summary>
        /// An abort request goes through the same synchronous pass-through. Whatever Handle does
        /// runs before this method returns, and its exceptions surface directly at this call.
        /// </summary>
        public Task HandleAsync(RequestActionAbortMessage message, CancellationToken cancellationToken)
        {
            this.Handle(message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(TeachingStoppedMessage message, CancellationToken cancellationToken)
        {
            this.Handle(message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(TeachingStartedMessage message, CancellationToken cancellationToken)
        {
            this.Handle(message);
            return Task.CompletedTask;
        }
    }
}
