/*
 * Creates point-to-point (PTP) motion statements. The class only supplies MotionStatementType.Ptp,
 * its identifier, the label "PTP", a description resource and the joint icon; everything else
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
  /// <summary>
  /// The location is "Motion" with 0, while the LIN command uses "Motion" with 100.
  /// </summary>
  [ CommandLocation( "Motion", 0 ) ]
  public class CreatePtpStatementCommand : CreateInlineFormMotionStatementCommand, IShortcut
  {
    /// <summary>
    /// Public so that other code can refer to this command by identifier.
    /// </summary>
    public static readonly string CommandIdentifier = "CreatePtpCommand";

    public CreatePtpStatementCommand() : base( MotionStatementType.Ptp, CreatePtpStatementCommand.CommandIdentifier, "PTP", LanviTix.Programming.TechnologyCore.Properties.Resources.CreatePtpMotion, LanviTix.Programming.Statements.Icons.IconNames.JointStatementIcon )
    {
    }

    public CreatePtpStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl ) : base( programmingContext, simulationControl, MotionStatementType.Ptp, CreatePtpStatementCommand.CommandIdentifier, "PTP", LanviTix.Programming.TechnologyCore.Properties.Resources.CreatePtpMotion, LanviTix.Programming.Statements.Icons.IconNames.JointStatementIcon )
    {
    }

    /// <summary>
    /// Returns a new instance bound to the given context that keeps this instance's
    /// SimulationControl.
    /// </summary>
    public override IStatementContextCommand CreateForContext( IProgrammingContext context ) => new CreatePtpStatementCommand( context, SimulationControl );

    /// <summary>
    /// A two-step chord: Ctrl+T, then P. The LIN command uses the same prefix with L.
    /// </summary>
    public string Shortcut => "Ctrl+T, P";
  }
}
