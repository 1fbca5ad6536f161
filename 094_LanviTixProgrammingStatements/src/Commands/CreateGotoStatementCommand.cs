using System.ComponentModel.Composition;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Statements.Commands
{
  /// <summary>
  /// Command to add GotoStatement 
  /// </summary>
  [Export(typeof(IStatementCommand))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  [CommandLocation("ControlFlow", 400)]
  public class CreateGotoStatementCommand : CreateStatementCommand<GotoStatement>, IStatementContextCommand
  {
    /// <summary>
    /// The main constructor taking an information about present IProgrammingContext in LANDALIA.Sim.
    /// </summary>
    /// <param name="programmingContext">Runtime IProgrammingContext from LANDALIA.Sim which is preset with attribute Import.</param>
    /// <param name="simulationControl">Runtime ISimulationControl from LANDALIA.Sim.</param>
    [ImportingConstructor]
    public CreateGotoStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl )
      : base( programmingContext,
              simulationControl,
              nameof( CreateGotoStatementCommand ),
              Resources.GotoCommand,
              Resources.GotoDescription,
              IconNames.GotoStatementIcon )
    {
    }

    /// <inheritdoc />
    public IStatementContextCommand CreateForContext( IProgrammingContext context )
    {
      // A new instance per context, because the exported one is shared.
      return new CreateGotoStatementCommand( context, SimulationControl );
    }

    /// <summary>
    /// Returns true if KRL statement creation is supported.
    /// </summary>
    protected override bool IsKrlCreationSupported()
    {
      // The object path uses base defaults; only the KRL text is defined.
      return true;
    }

    /// <summary>
    /// KRL creation. 
    /// </summary>
    /// <param name="context">Context of the KRL statement creation that should be used for indentations.</param>
    protected override string CreateKrlStatement( Krl.IKrlStatementCreationContext context )
    {
      // Jumps to the placeholder LABEL, which does not match the "Label:" text from the label
      // command, so the user must set a real target.
      return "    GOTO LABEL";
    }
  }
}
