using System.ComponentModel.Composition;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Statements.Commands
{
  /// <summary>
  /// Command to add BrakeStatement 
  /// </summary>
  [Export(typeof(IStatementCommand))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  [CommandLocation("Interrupt", 600)]
  public class CreateBrakeStatementCommand : CreateStatementCommand<BrakeStatement>, IStatementContextCommand
  {
    /// <summary>
    /// The main constructor taking an information about present IProgrammingContext in LANDALIA.Sim.
    /// </summary>
    /// <param name="programmingContext">Runtime IProgrammingContext from LANDALIA.Sim which is preset with attribute Import.</param>
    /// <param name="simulationControl">Runtime ISimulationControl from LANDALIA.Sim.</param>
    [ImportingConstructor]
    public CreateBrakeStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl )
      : base( programmingContext,
              simulationControl,
              nameof( CreateBrakeStatementCommand ),
              Resources.Brake,
              Resources.BrakeDescription,
              IconNames.BrakeStatementIcon )
    {
    }

    /// <inheritdoc />
    public IStatementContextCommand CreateForContext( IProgrammingContext context )
    {
      // A new instance per context, because the MEF export is shared and tied to the imported
      // context.
      return new CreateBrakeStatementCommand( context, SimulationControl );
    }

    /// <summary>
    /// Returns true if KRL statement creation is supported.
    /// </summary>
    protected override bool IsKrlCreationSupported()
    {
      // The object path needs no defaults, so OnStatementCreated is not overridden and only the
      // KRL text differs from the base behavior.
      return true;
    }

    /// <summary>
    /// KRL creation. 
    /// </summary>
    /// <param name="context">Context of the KRL statement creation that should be used for indentations.</param>
    protected override string CreateKrlStatement( Krl.IKrlStatementCreationContext context )
    {
      // A bare BRAKE with a fixed four-space indent; the context is not consulted.
      return "    BRAKE";
    }
  }
}
