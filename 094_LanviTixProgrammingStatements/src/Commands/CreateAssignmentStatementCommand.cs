using System.ComponentModel.Composition;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Statements.Commands
{
  /// <summary>
  /// Command to add AssignmentStatement 
  /// </summary>
  [Export(typeof(IStatementCommand))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  [CommandLocation("LogicVariables", 300)]
  public class CreateAssignmentStatementCommand : CreateStatementCommand<AssignmentStatement>, IStatementContextCommand
  {
    /// <summary>
    /// The main constructor taking an information about present IProgrammingContext in LANDALIA.Sim.
    /// </summary>
    /// <param name="programmingContext">Runtime IProgrammingContext from LANDALIA.Sim which is preset with attribute Import.</param>
    /// <param name="simulationControl">Runtime ISimulationControl from LANDALIA.Sim.</param>
    [ImportingConstructor]
    public CreateAssignmentStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl )
      : base( programmingContext,
              simulationControl,
              nameof( CreateAssignmentStatementCommand ),
              Resources.Assignment,
              displayIcon: IconNames.AssignmentStatementIcon )
    {
    }

    /// <inheritdoc />
    public IStatementContextCommand CreateForContext( IProgrammingContext context )
    {
      // Builds a per-context instance because the exported one is shared.
      return new CreateAssignmentStatementCommand( context, SimulationControl );
    }

    /// <inheritdoc />
    protected override void OnStatementCreated( AssignmentStatement statement )
    {
      // Placeholder variable and value; the user is expected to edit both after insertion.
      statement.Variable = "VAR";
      statement.Expression = "0";

      // Called after the defaults so the base sees the completed statement.
      base.OnStatementCreated( statement );
    }

    /// <summary>
    /// Returns true if KRL statement creation is supported.
    /// </summary>
    protected override bool IsKrlCreationSupported()
    {
      return true;
    }

    /// <summary>
    /// KRL creation. 
    /// </summary>
    /// <param name="context">Context of the KRL statement creation that should be used for indentations.</param>
    protected override string CreateKrlStatement( Krl.IKrlStatementCreationContext context )
    {
      // Matches the object defaults "VAR" and "0". Unlike most commands here it carries no leading
      // indentation, and the context is not used.
      return "VAR=0";
    }    
  }
}
