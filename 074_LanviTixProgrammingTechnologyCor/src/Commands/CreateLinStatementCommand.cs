/*
 * Creates linear (LIN) motion statements. The class only supplies MotionStatementType.Lin, its
 * identifier, the label "LIN", a description resource and an icon; all model and KRL creation
 * comes from CreateInlineFormMotionStatementCommand.
 */
using Caliburn.Micro;
using LanviTix.Programming.Statements;
using LanviTix.Programming.Statements.Commands;
using LanviTix.Programming.Statements.Commands.Krl;
using BelneVel.Krl2.Contracts;
using LanviTix.Programming.TechnologyCore.Properties;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using Landalia.TechnologyCore;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore.Commands
{
  [ CommandLocation( "Motion", 100 ) ]
  public class CreateLinStatementCommand : CreateInlineFormMotionStatementCommand, IShortcut
  {
    /// <summary>
    /// Public so that other code can refer to this command by identifier, as the PTP command does
    /// with its own.
    /// </summary>
    public static readonly string CommandIdentifier = "CreateLinCommand";

    public CreateLinStatementCommand() : base( MotionStatementType.Lin, CreateLinStatementCommand.CommandIdentifier, "LIN", LanviTix.Programming.TechnologyCore.Properties.Resources.CreateLinMotion, LanviTix.Programming.Statements.Icons.IconNames.LinStatementIcon )
    {
    }

    public CreateLinStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl ) : base( programmingContext, simulationControl, MotionStatementType.Lin, CreateLinStatementCommand.CommandIdentifier, "LIN", LanviTix.Programming.TechnologyCore.Properties.Resources.CreateLinMotion, LanviTix.Programming.Statements.Icons.IconNames.LinStatementIcon )
    {
    }

    /// <summary>
    /// Returns a new instance bound to the given context that shares this instance's
    /// SimulationControl.
    /// </summary>
    public override IStatementContextCommand CreateForContext( IProgrammingContext context ) => new CreateLinStatementCommand( context, SimulationControl );

    /// <summary>
    /// A two-step chord: Ctrl+T, then L. The PTP command uses the same prefix with P.
    /// </summary>
    public string Shortcut => "Ctrl+T, L";
  }
}
