/*
 * Lets PrimitiveLineSnapperHandler receive snapper-changed messages asynchronously by calling its
 * synchronous Handle overload and then returning a completed task, so the message is fully handled
 * before the publisher resumes.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using System.Threading;
using System.Threading.Tasks;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements.Snappers
{
    // Caliburn.Micro 5 delivers published messages through HandleAsync.
    public partial class PrimitiveLineSnapperHandler
    {
        public Task HandleAsync(SnapperChangedMessage message, CancellationToken cancellationToken)
        {
            this.Handle(message);
            return Task.CompletedTask;
        }
    }
}
