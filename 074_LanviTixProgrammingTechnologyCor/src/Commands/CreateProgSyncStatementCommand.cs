/*
 * Creates program-synchronization statements through the RoboTeam base class, typed to
 * ProgSyncInlineForm and tagged with the "BasisTech" technology. The class supplies only the
 * display resource, a null description, the icon and the form identifier.
 */
using Caliburn.Micro;
using LanviTix.Programming.Statements.Commands;
using LanviTix.Programming.TechnologyCore.Properties;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.InlineForms;
using System.ComponentModel.Composition;

namespace LanviTix.Programming.TechnologyCore.Commands
{
  [ CommandLocation( "RoboTeam", 300 ) ]
  [ AssociatedTechnology( "BasisTech" ) ]
  public class CreateProgSyncStatementCommand : CreateRoboTeamStatementCommand<ProgSyncInlineForm>, IStatementContextCommand, IStatementCommand
  {
    /// <summary>
    /// The description passed to the base is null in both constructors.
    /// </summary>
    public CreateProgSyncStatementCommand() : base( nameof( CreateProgSyncStatementCommand ), LanviTix.Programming.TechnologyCore.Properties.Resources.ProgSync, null, LanviTix.Programming.Statements.Icons.IconNames.ProgSyncIcon )
    {
    }

    public CreateProgSyncStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl ) : base( programmingContext, simulationControl, nameof( CreateProgSyncStatementCommand ), LanviTix.Programming.TechnologyCore.Properties.Resources.ProgSync, null, LanviTix.Programming.Statements.Icons.IconNames.ProgSyncIcon )
    {
    }

    /// <summary>
    /// Returns a new instance bound to the given context that keeps this instance's
    /// SimulationControl.
    /// </summary>
    public IStatementContextCommand CreateForContext( IProgrammingContext context ) => new CreateProgSyncStatementCommand( context, SimulationControl );

    /// <summary>
    /// The identifier comes from ProgSyncInlineForm.Identifier, so it follows the form type named
    /// in the base class's generic argument.
    /// </summary>
    protected override string GetIdentifier() => ProgSyncInlineForm.Identifier;
  }
}
