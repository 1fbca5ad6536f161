using System.ComponentModel.Composition;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Statements.Commands
{
  /// <summary>
  /// Command to add ForStatement 
  /// </summary>
  [Export(typeof(IStatementCommand))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  [CommandLocation("Loops", 100)]
  public class CreateForStatementCommand : CreateStatementCommand<ForStatement>, IStatementContextCommand
  {
    /// <summary>
    /// The main constructor taking an information about present IProgrammingContext in LANDALIA.Sim.
    /// </summary>
    /// <param name="programmingContext">Runtime IProgrammingContext from LANDALIA.Sim which is preset with attribute Import.</param>
    /// <param name="simulationControl">Runtime ISimulationControl from LANDALIA.Sim.</param>
    [ImportingConstructor]
    public CreateForStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl )
      : base( programmingContext,
              simulationControl,
              "CreateForLoopStatement",
              Resources.For,
              Resources.ForDescription,
              IconNames.ForStatementIcon )
    {
    }

    /// <inheritdoc />
    public IStatementContextCommand CreateForContext( IProgrammingContext context )
    {
      // A new instance per context, because the exported one is shared.
      return new CreateForStatementCommand( context, SimulationControl );
    }

    /// <summary>
    /// Returns true if KRL statement creation is supported.
    /// </summary>
    protected override bool IsKrlCreationSupported()
    {
      // No object defaults are set, so only the KRL text carries the 1 to 10 placeholder range.
      return true;
    }

    /// <summary>
    /// KRL creation. 
    /// </summary>
    /// <param name="context">Context of the KRL statement creation that should be used for indentations.</param>
    protected override string CreateKrlStatement( Krl.IKrlStatementCreationContext context )
    {
      // Loop header and ENDFOR are inserted together so the block stays closed. Indentation is
      // three spaces, not four, and the context is ignored.
      return "   FOR COUNTER = 1 TO 10\r\n   ENDFOR";
    }
  }
}
