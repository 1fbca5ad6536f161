/*
 * Gives every view model derived from the abstract StatementTeachViewModel a refresh-pipeline
 * handler with the asynchronous signature. That handler runs the synchronous Handle overload to
 * completion and then returns a completed task, so the refresh is done when the await ends.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using TelveVo.Create3D;
using TelveVo.UX.Input;
using TelveVo.UX.Shared;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using Screen = Caliburn.Micro.Screen;
using System.Threading;
using System.Threading.Tasks;

namespace UX.LanviTix.ProcessLayer.Common.Path.ViewModels
{
    // Caliburn.Micro 5 delivers published messages through HandleAsync.
    public abstract partial class StatementTeachViewModel
    {
        public Task HandleAsync(RefreshPipelineMessage message, CancellationToken cancellationToken)
        {
            this.Handle(message);
            return Task.CompletedTask;
        }
    }
}
