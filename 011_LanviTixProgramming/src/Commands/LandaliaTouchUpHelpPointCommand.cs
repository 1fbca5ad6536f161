/*
 * Touches up only the help point of the active position statement; the KRL path is disabled and
 * throws NotSupportedException if called. After the touch-up, the statement and then its help
 * point are selected again through the selection manager.
 */
using System;
using System.ComponentModel.Composition;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.TechnologyCore.Commands;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Commands
{
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LandaliaTouchUpHelpPointCommand : TeachContextCommand
    {

        [ImportingConstructor]
        public LandaliaTouchUpHelpPointCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl,
            IRenderService renderService, ISelectionManager selectionManager) : base(programmingContext, selectionManager, simulationControl, renderService,
            "LandaliaTouchUpHelpPointCommand",
            Programming.Properties.Resources.TouchUpHelpPointDisplayName, null)
        {
        }

        /// <inheritdoc />
        public override IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext)
        {
            return new LandaliaTouchUpHelpPointCommand(programmingContext, SimulationControl, RenderService, SelectionManager);
        }


        /// <inheritdoc />
        protected override bool CanExecuteOnStatement()
        {
            var posStmt = GetActiveStatement<ILanviTixPositionStatement>();
            // With no active position statement, this yields false instead of throwing.
            return posStmt?.CanTouchUpHelpPoint() == true;
        }

        /// <inheritdoc />
        protected override void ExecuteOnStatement()
        {
            ILanviTixPositionStatement posStmt = GetActiveStatement<ILanviTixPositionStatement>();
            if (posStmt == null)
                return;
            
            posStmt.TouchUpHelpPoint();
            // Updates the GCD position
            SelectionManager.SetSelection(posStmt);
            // Runs after the statement is selected, so the help point is the last selection made,
            // with false as the second argument.
            SelectionManager.SetSelection(posStmt.GetHelpPoint(), false);
        }

        /// <inheritdoc />
        protected override bool CanExecuteOnKrl()
        {
            // Keeps the command disabled in KRL context, where ExecuteOnKrl below would throw.
            return false;
        }

        /// <inheritdoc />
        protected override void ExecuteOnKrl()
        {
            throw new NotSupportedException("TouchUp help point is not supported in KRL context.");
        }
    }
}
