/*
 * Deletes selected teach position frames when the TeachContextDelete action item runs. The
 * executing message captures the valid selected frames that carry no statements. The executed
 * message then asks the program of each frame that is still valid to delete it. If any frame was
 * deleted, it clears the position-frame selection, marks the layout modified and requests a
 * render. Messages arrive through the event aggregator between Initialize and Exit.
 */
using Caliburn.Micro;

using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming
{
    [Export(typeof(IPlugin))]
    public partial class DeleteInterceptor : IPlugin, IHandle<ActionItemExecutingMessage>, IHandle<ActionItemExecutedMessage>
    {
        private readonly IApplication application;
        private readonly IRenderService renderService;
        private readonly ISelectionManager selection;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Null until a TeachContextDelete starts executing; filled by the executing handler and
        /// read by the executed handler.
        /// </summary>
        private IList<IPositionFrame> positionsToDelete;

        [ImportingConstructor]
        public DeleteInterceptor(
            [Import] IApplication application,
            [Import] IRenderService renderService,
            [Import] ISelectionManager selection,
            [Import] IEventAggregator eventAggregator)
        {
            this.application = application;
            this.renderService = renderService;
            this.selection = selection;
            this.eventAggregator = eventAggregator;

            this.positionsToDelete = null;
        }

        public void Handle(ActionItemExecutedMessage message)
        {
            // Delete of position frame should only occur if UX command is executed by user..
            if (this.positionsToDelete == null || this.positionsToDelete.Count == 0 || !"TeachContextDelete".Equals(message.ActionItem?.Id))
            {
                return;
            }

            var layoutModified = false;
            // IsValid is checked again at deletion time, and frames that have no program are
            // skipped without counting as a modification.
            foreach (var position in this.positionsToDelete.Where(p => p.IsValid && (p.Program != null)))
            {
                position.Program.DeletePosition(position);
                layoutModified = true;
            }

            // ..and not because the selected subtree is deleted.
            if (layoutModified)
            {
                this.selection.Clear<IPositionFrame>();
                this.application.SetLayoutModified();
                this.renderService.RequestRender();
            }
        }

        public void Handle(ActionItemExecutingMessage message)
        {
            // Reset on every executing message, so frames captured for an earlier command are
            // dropped when the next action item starts.
            this.positionsToDelete = null;
            if (!"TeachContextDelete".Equals(message.ActionItem?.Id))
            {
                return;
            }

            var selectionCopy = this.selection.GetSelection<IPositionFrame>();
            if (selectionCopy == null || selectionCopy.Length == 0)
            {
                return;
            }

            // The selection is captured before the command runs. Frames that carry statements are
            // left out, so this handler never deletes them.
            this.positionsToDelete = selectionCopy.Where(p => p.IsValid && (p.Statements.Count == 0)).ToList();
        }

        public void Initialize()
        {
            this.eventAggregator.Subscribe(this);
        }

        public void Exit()
        {
            this.eventAggregator.Unsubscribe(this);
        }
    }
}
