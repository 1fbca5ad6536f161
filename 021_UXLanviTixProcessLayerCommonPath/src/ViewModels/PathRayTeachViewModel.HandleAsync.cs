/*
 * Lets PathRayTeachViewModel receive snapper-changed messages asynchronously by running its
 * synchronous Handle overload to completion and then returning a completed task, so the publisher
 * resumes only after the message is handled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders;
using System.Threading;
using System.Threading.Tasks;

namespace UX.LanviTix.ProcessLayer.Common.Path.ViewModels
{
    // Caliburn.Micro 5 delivers published messages through HandleAsync.
    public partial class PathRayTeachViewModel
    {
        public Task HandleAsync(SnapperChangedMessage message, CancellationToken cancellationToken)
        {
            this.Handle(message);
            return Task.CompletedTask;
        }
    }
}
