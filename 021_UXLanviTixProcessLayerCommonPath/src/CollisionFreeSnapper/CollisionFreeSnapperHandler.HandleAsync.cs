/*
 * Lets CollisionFreeSnapperHandler receive teaching-stopped, snapper-changed and
 * command-panel-shown messages through the asynchronous handler signature. Each HandleAsync passes
 * the message to the synchronous Handle overload for the same message type, defined elsewhere in
 * the class, and only then returns an already completed task.
 */
using Caliburn.Micro;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;
using TelveVo.UX.Shared.MenuCommands.CollisionDetection;
using UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper.EditorsAndOptimizers;
using UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper.Providers;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.Manager;
using UX.LanviTix.ProcessLayer.Shared.EventAggregatorMessages;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Utils.Disposables;
using System.Threading;
using System.Threading.Tasks;

namespace UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper
{
    // Caliburn.Micro 5 delivers published messages through HandleAsync.
    public partial class CollisionFreeSnapperHandler
    {
        /// <summary>
        /// Handle runs to its end on the publishing thread before the task is returned, so a
        /// publisher awaiting this call resumes with the work already done. Because the method is
        /// not marked async, an exception from Handle is thrown straight at the caller rather than
        /// stored in the task.
        /// </summary>
        public Task HandleAsync(TeachingStoppedMessage message, CancellationToken cancellationToken)
        {
            this.Handle(message);
            return Task.CompletedTask;
        }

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
    }
}
