/*
 * Lets SnapperPropertiesPropertyProvider receive CtrlEPressedMessage through the asynchronous
 * handler signature.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Shared.ActionItems;
using Landalia.Logging;
using LanviTix.Properties;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Shared;
using System.Threading;
using System.Threading.Tasks;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders.Providers
{
    // Caliburn.Micro 5 delivers published messages through HandleAsync.
    public partial class SnapperPropertiesPropertyProvider
    {
        /// <summary>
        /// Handle runs synchronously on the publishing thread, and the completed task is returned
        /// only after it finishes. An exception from Handle propagates from this call rather than
        /// from awaiting the task.
        /// </summary>
        public Task HandleAsync(CtrlEPressedMessage message, CancellationToken cancellationToken)
        {
            this.Handle(message);
            return Task.CompletedTask;
        }
    }
}
