/*
 * Routes the reference-property-changed message to the synchronous Handle overload of
 * AdditionalReferencePointNodeDescription. The work finishes before an already completed task is
 * returned, so awaiting it continues at once without a continuation being scheduled.
 */
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using Caliburn.Micro;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs.Observer;
using LanviTix.ProgrammingCore.Tree;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement;
using TelveVo.Create3D;
using System.Threading;
using System.Threading.Tasks;

namespace UX.LanviTix.ProcessLayer.Common.Path.PropertyExtender
{
    // Caliburn.Micro 5 delivers published messages through HandleAsync.
    public partial class AdditionalReferencePointNodeDescription
    {
        public Task HandleAsync(IsReferencePropertyChangedMessage message, CancellationToken cancellationToken)
        {
            this.Handle(message);
            return Task.CompletedTask;
        }
    }
}
