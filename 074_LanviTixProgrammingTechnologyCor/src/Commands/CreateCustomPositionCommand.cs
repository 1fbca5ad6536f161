/*
 * Adds a custom position to the selected inline-form motion statement and selects it; the action
 * works on statements only and never in the KRL view. It can run only when the program manager is
 * not read-only, with a missing manager counted as writable. An InlineFormMotionStatement must
 * also be active, and its inline form must implement ICustomPositionHandler and report
 * CanCreatePosition. On execution the statement creates the position, and if one is returned, the
 * statement and then the new frame are selected.
 */
using System.ComponentModel.Composition;
using BelneVel.CoreUtil;
using TelveVo.UX.Shared;
using TelveVo.Create3D;
using Landalia.TechnologyCore;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using Res = LanviTix.Programming.TechnologyCore.Properties.Resources;

namespace LanviTix.Programming.TechnologyCore.Commands
{
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreateCustomPositionCommand : TeachContextCommand
    {
        /// <summary>
        /// Create a new instance of <see cref="CreateCustomPositionCommand"/>.
        /// </summary>
        [ImportingConstructor]
        public CreateCustomPositionCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl,
            IRenderService renderService, ISelectionManager selectionManager)
            : base(programmingContext, selectionManager, simulationControl, renderService, nameof(CreateCustomPositionCommand), Res.CreateCustomPosition,
                   "Program/PositionFrame")
        {
        }

        /// <summary>
        /// The copy reuses this instance's simulation control, render service and selection
        /// manager; only the programming context changes.
        /// </summary>
        public override IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext)
        {
            return new CreateCustomPositionCommand(programmingContext, SimulationControl, RenderService, SelectionManager);
        }

        protected override bool CanExecuteOnStatement()
        {
            if (ProgrammingContext.ActiveProgramManager?.IsReadOnly ?? false)
                return false;

            var motionStatement = GetActiveStatement<InlineFormMotionStatement>();
            if (motionStatement == null)
                return false;
            return HasCustomPositionAction(motionStatement);
        }

        protected override void ExecuteOnStatement()
        {
            var motionStatement = GetActiveStatement<InlineFormMotionStatement>();
            // A missing active statement or a null frame ends the command without touching the
            // selection.
            var positionFrame = motionStatement?.CreateCustomPosition();
            if (positionFrame == null)
                return;

            SelectionManager.SetSelection(motionStatement);
            SelectionManager.SetSelection(positionFrame);
        }

        /// <summary>
        /// KRL execution is always reported as unavailable, so the empty ExecuteOnKrl is not
        /// reached through this check.
        /// </summary>
        protected override bool CanExecuteOnKrl() => false;

        protected override void ExecuteOnKrl()
        {
        }

        private bool HasCustomPositionAction(InlineFormMotionStatement inlineFormMotionStatement)
        {
            return inlineFormMotionStatement.InlineForm is ICustomPositionHandler customPositionHandler 
                   && customPositionHandler.CanCreatePosition();
        }
    }
}
