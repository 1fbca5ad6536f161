/*
 * Creates expert PTP spline blocks. In the model, the statement is initialized as
 * SplineBlockStatementType.ExpertPtpSpline. For KRL, no inline form is used: the command adds new
 * spline movement data and frame data variables to the module, then writes the block text itself.
 * The class is exported through MEF as a shared IStatementCommand.
 */
using Caliburn.Micro;
using LanviTix.Programming.Statements;
using LanviTix.Programming.Statements.Commands;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.TechnologyCore.Properties;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Statements;
using System.ComponentModel.Composition;

namespace LanviTix.Programming.TechnologyCore.Commands
{
  [ Export( typeof( IStatementCommand ) ) ]
  [ PartCreationPolicy( CreationPolicy.Shared ) ]
  [ CommandLocation( "ExpertSplineBlock", 50 ) ]
  public class CreatePtpSplineBlockExpertStatementCommand : CreateStatementCommand<SplineBlockStatement>, IStatementContextCommand, IStatementCommand
  {
    public CreatePtpSplineBlockExpertStatementCommand() : base( nameof( CreatePtpSplineBlockExpertStatementCommand ), LanviTix.Programming.TechnologyCore.Properties.Resources.PtpSplineBlockExpert, LanviTix.Programming.TechnologyCore.Properties.Resources.CreatePtpSplineBlockExpertMotion, LanviTix.Programming.Statements.Icons.IconNames.PtpSplineBlockExpertStatementIcon )
    {
    }

    public CreatePtpSplineBlockExpertStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl ) : base( programmingContext, simulationControl, nameof( CreatePtpSplineBlockExpertStatementCommand ), LanviTix.Programming.TechnologyCore.Properties.Resources.PtpSplineBlockExpert, LanviTix.Programming.TechnologyCore.Properties.Resources.CreatePtpSplineBlockExpertMotion, LanviTix.Programming.Statements.Icons.IconNames.PtpSplineBlockExpertStatementIcon )
    {
    }

    public IStatementContextCommand CreateForContext( IProgrammingContext context ) => new CreatePtpSplineBlockExpertStatementCommand( context, SimulationControl );

    /// <summary>
    /// The block type is set before the base hook runs.
    /// </summary>
    protected override void OnStatementCreated( SplineBlockStatement statement )
    {
      statement.Initialize( SplineBlockStatementType.ExpertPtpSpline );
      base.OnStatementCreated( statement );
    }

    protected override bool IsKrlCreationSupported() => true;

    /// <summary>
    /// KRL creation also requires the module to have a DAT file; HasDatFile is called only if the
    /// base check passes.
    /// </summary>
    protected override bool CanExecuteKrlCreate() => base.CanExecuteKrlCreate() && this.KrlTeachContext.KrlModule.HasDatFile();

    /// <summary>
    /// The three steps depend on each other: both variable names must exist before
    /// GetDefaultSplineAssignments can reference them.
    /// </summary>
    protected override string CreateKrlStatement( IKrlStatementCreationContext context )
    {
      // Adds a new spline movement data variable of type PtpSplx to context.ModuleVariables and
      // returns its name.
      string splineMovementDataName = LanviTix.Programming.TechnologyCore.Statements.InitializeHelper.CreateNewSplineMovementDataVariable( context.ModuleVariables, MotionSplineBlockType.PtpSplx );
      // The frame data is taken from the robot controller's current state through ToFrameData.
      string frameDataName = LanviTix.Programming.TechnologyCore.Statements.InitializeHelper.CreateNewFrameDataVariable( context.ModuleVariables, context.RobotController.ToFrameData() );
      string defaultSplineAssignments = LanviTix.Programming.TechnologyCore.Statements.InitializeHelper.GetDefaultSplineAssignments( MotionSplineBlockType.PtpSplx, splineMovementDataName, frameDataName );
      // Produces three lines: "PTP_SPLINE WITH " followed by the assignments, a line of three
      // spaces as the empty block body, and "ENDSPLINE", separated by CRLF.
      return "PTP_SPLINE WITH " + defaultSplineAssignments + "\r\n   \r\nENDSPLINE";
    }
  }
}
