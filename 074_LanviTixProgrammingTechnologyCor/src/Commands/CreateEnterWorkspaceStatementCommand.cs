using System.ComponentModel.Composition;
using BelneVel.CoreUtil;
using JetBrains.Annotations;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.InlineForms;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.Programming.Statements.Icons;
using Res = LanviTix.Programming.TechnologyCore.Properties.Resources;

namespace LanviTix.Programming.TechnologyCore.Commands
{
    /// <summary>
    /// RoboTeam "enter workspace" command; the menu order value 100 places it ahead of exit (200)
    /// and geo link (400).
    /// </summary>
    [CommandLocation("RoboTeam", 100)]
    [AssociatedTechnology("BasisTech")]
    public class CreateEnterWorkspaceStatementCommand : CreateRoboTeamStatementCommand<EnterSpaceInlineForm>, IStatementContextCommand
    {
        /// <summary>
        /// Create a new instance of <see cref="CreateEnterWorkspaceStatementCommand"/>. The instance can be used to create
        /// "Enter workspace" locations in programs.
        /// </summary>
        public CreateEnterWorkspaceStatementCommand()
            : base(nameof(CreateEnterWorkspaceStatementCommand), Res.WorkspaceEnter, null, IconNames.WorkspaceEnterStatementIcon)
        {
        }

        /// <summary>
        /// Create a new instance of <see cref="CreateEnterWorkspaceStatementCommand"/> working on a specific robot program.
        /// </summary>
        [PublicAPI]
        public CreateEnterWorkspaceStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
            : base(programmingContext, simulationControl, nameof(CreateEnterWorkspaceStatementCommand), Properties.Resources.WorkspaceEnter, null, IconNames.WorkspaceEnterStatementIcon)
        {
        }

        public IStatementContextCommand CreateForContext(IProgrammingContext context)
        {
            return new CreateEnterWorkspaceStatementCommand(context, SimulationControl);
        }

        /// <summary>
        /// The identifier chooses the BasisTech inline form that the base command creates.
        /// </summary>
        protected override string GetIdentifier() => EnterSpaceInlineForm.Identifier;
    }
}
