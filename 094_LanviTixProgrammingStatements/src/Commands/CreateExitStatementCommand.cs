using System.ComponentModel.Composition;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;

namespace LanviTix.Programming.Statements.Commands
{
  /// <summary>
  /// Command to add ExitStatement 
  /// </summary>
  [Export(typeof(IStatementCommand))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  [CommandLocation("Loops", 1000)]
  public class CreateExitStatementCommand : CreateStatementCommand<ExitStatement>, IStatementContextCommand
  {
    /// <summary>
    /// The main constructor taking an information about present IProgrammingContext in LANDALIA.Sim.
    /// </summary>
    /// <param name="programmingContext">Runtime IProgrammingContext from LANDALIA.Sim which is preset with attribute Import.</param>
    /// <param name="simulationControl">Runtime ISimulationControl from LANDALIA.Sim.</param>
    [ImportingConstructor]
    public CreateExitStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl )
      : base( programmingContext,
              simulationControl,
              nameof( CreateExitStatementCommand ),
              Resources.Exit,
              displayIcon: IconNames.ExitStatementIcon )
    {
    }

    /// <inheritdoc />
    public IStatementContextCommand CreateForContext( IProgrammingContext context )
    {
      // A new instance per context, because the exported one is shared.
      return new CreateExitStatementCommand( context, SimulationControl );
    }

    /// <summary>
    /// Returns true if the command can be executed and the active scope lies inside a loop.
    /// </summary>
    public override bool CanExecute()
    {
      // EXIT only makes sense inside a loop, so on top of the base checks the active scope must
      // lie inside one. It has no KRL override, so the base decides whether text creation is
      // offered.
      return base.CanExecute() && StatementWalker.IsScopeInsideLoop( TeachContext.ActiveScope );
    }    
  }
}
