using System.ComponentModel.Composition;
using BelneVel.CoreUtil;
using JetBrains.Annotations;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.InlineForms;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.Programming.Statements.Commands;
using LanviTix.Programming.Statements.Icons;
using Res = LanviTix.Programming.TechnologyCore.Properties.Resources;

namespace LanviTix.Programming.TechnologyCore.Commands
{
    [CommandLocation("RoboTeam", 200)]
    [AssociatedTechnology("BasisTech")]
    public class CreateExitWorkSpaceStatementCommand : CreateRoboTeamStatementCommand<ExitSpaceInlineForm>, IStatementContextCommand
    {
        /// <summary>
        /// Create a new instance of <see cref="CreateExitWorkSpaceStatementCommand"/>. The instance can be used to create
        /// "Exit robot workspace instructions in programs.
        /// </summary>
        public CreateExitWorkSpaceStatementCommand()
            : base(nameof(CreateExitWorkSpaceStatementCommand), Res.WorkspaceExit, null, IconNames.WorkspaceExitStatementIcon)
        {
        }

        /// <summary>
        /// Create a new instance of <see cref="CreateExitWorkSpaceStatementCommand"/> working on a specific robot program.
        /// </summary>
        [PublicAPI]
        public CreateExitWorkSpaceStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
            : base(programmingContext, simulationControl, nameof(CreateExitWorkSpaceStatementCommand), Properties.Resources.WorkspaceExit, null, IconNames.WorkspaceExitStatementIcon)
        {
        }

        public IStatementContextCommand CreateForContext(IProgrammingContext context)
        {
            return new CreateExitWorkSpaceStatementCommand(context, SimulationControl);
        }

        protected override string GetIdentifier() => ExitSpaceInlineForm.Identifier;

        /// <summary>
        /// The workspace is copied from the first enter-workspace statement found above the new
        /// statement in the same routine; if none is found, it stays at the inline form's default.
        /// </summary>
        protected override void InitializeParametersForStatement(ExitSpaceInlineForm inlineForm, InlineFormStatement statement)
        {
            // Workspace should only be defined if this is not the first workspace statement.
            foreach (var stm in statement.Routine.Statements)
            {
                // Scanning stops at the new statement itself, so enter statements after it are
                // never used.
                if (stm.Equals(statement))
                    break;

                if (stm is InlineFormStatement ifs && ifs.InlineForm is EnterSpaceInlineForm esif)
                {
                    inlineForm.Workspace = esif.Workspace;
                    // The first matching enter statement wins, even if later ones come before the
                    // new statement.
                    break;
                }
            }
        }
    }
}
