using System.ComponentModel.Composition;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;

namespace LanviTix.Programming.Statements.Commands
{
  /// <summary>
  /// Command that creates CircMotionStatement.
  /// </summary>
  [Export(typeof(IStatementCommand))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  [CommandLocation("ExpertSingle", 120)]
  public class CreateCircMotionStatementCommand : CreateMotionStatementCommand
  {
    /// <summary>
    /// The main constructor taking an information about present IProgrammingContext in LANDALIA.Sim.
    /// </summary>
    /// <param name="programmingContext">Runtime IProgrammingContext from LANDALIA.Sim which is preset with attribute Import.</param>
    /// <param name="simulationControl">Runtime ISimulationControl from LANDALIA.Sim.</param>
    [ImportingConstructor]
    public CreateCircMotionStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl )
      : base( programmingContext,
              simulationControl,
              MotionStatementType.Circ,
              nameof( CreateCircMotionStatementCommand ),
              Resources.CircExpert,
              Resources.CreateCircMotion,
              IconNames.CircExpertStatementIcon )
    {
    }

    /// <inheritdoc />
    public override IStatementContextCommand CreateForContext( IProgrammingContext context )
    {
      // The motion type passed to the base constructor, Circular, decides which motion is created;
      // this override only rebinds that choice to the given context.
      return new CreateCircMotionStatementCommand( context, SimulationControl );
    }
  }
}
