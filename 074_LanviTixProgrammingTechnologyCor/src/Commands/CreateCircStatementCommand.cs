/*
 * Inserts a CIRC motion statement from the Motion group at position 200, with shortcut Ctrl+T, R.
 * The parameterless constructor builds an instance without a context, and CreateForContext returns
 * a copy bound to the given programming context that reuses this instance's simulation control.
 */
using System.ComponentModel.Composition;
using BelneVel.CoreUtil;
using JetBrains.Annotations;
using TelveVo.Create3D;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Commands;
using Res = LanviTix.Programming.TechnologyCore.Properties.Resources;

namespace LanviTix.Programming.TechnologyCore.Commands
{
    [CommandLocation("Motion", 200)]
    public class CreateCircStatementCommand : CreateInlineFormMotionStatementCommand, IShortcut
    {
        public static readonly string CommandIdentifier = "CreateCircCommand";

        public CreateCircStatementCommand()
            : base(MotionStatementType.Circ, CommandIdentifier, "CIRC",
                Res.CreateCircMotion, IconNames.CircStatementIcon)
        {
        }

        public CreateCircStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
            : base(programmingContext, simulationControl, MotionStatementType.Circ, CommandIdentifier, "CIRC",
                Res.CreateCircMotion, IconNames.CircStatementIcon)
        {
        }

        public string Shortcut
        {
            get { return "Ctrl+T, R"; }
        }

        public override IStatementContextCommand CreateForContext([NotNull] IProgrammingContext context)
        {
            return new CreateCircStatementCommand(context, SimulationControl);
        }

        /// <summary>
        /// The cast has no type check, so a created statement that is not an
        /// ILanviTixPositionStatement throws InvalidCastException. The statement is selected first,
        /// then its point with false as the second argument.
        /// </summary>
        protected override void SelectCreatedStatement(IStatement createdStatement)
        {
            var point = ((ILanviTixPositionStatement) createdStatement).GetPoint();

            SelectionManager.SetSelection(createdStatement);
            SelectionManager.SetSelection(point, false);
        }
    }
}
