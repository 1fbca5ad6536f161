using System.ComponentModel.Composition;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Statements.Commands
{
  /// <summary>
  /// Command to add AnalogOutStatement 
  /// </summary>
  [Export(typeof(IStatementCommand))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  [CommandLocation("InputOutput", 100)]
  public class CreateAnalogOutStatementCommand : CreateStatementCommand<AnalogOutStatement>, IStatementContextCommand
  {
    /// <summary>
    /// The main constructor taking an information about present IProgrammingContext in LANDALIA.Sim.
    /// </summary>
    /// <param name="programmingContext">Runtime IProgrammingContext from LANDALIA.Sim which is preset with attribute Import.</param>
    /// <param name="simulationControl">Runtime ISimulationControl from LANDALIA.Sim.</param>
    [ImportingConstructor]
    public CreateAnalogOutStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl )
      : base( programmingContext,
              simulationControl,
              nameof( CreateAnalogOutStatementCommand ),
              Resources.AnoutOnDisplayName,
              displayIcon: IconNames.AnalogOutStatementIcon )
    {
    }

    /// <inheritdoc />
    public IStatementContextCommand CreateForContext( IProgrammingContext context )
    {
      // A fresh instance per context, since the exported instance is shared and bound to the
      // imported context.
      return new CreateAnalogOutStatementCommand( context, SimulationControl );
    }

    /// <inheritdoc/>
    protected override void OnStatementCreated( AnalogOutStatement statement )
    {
      // Defaults for a new statement; the expression scales $VEL_ACT by 1.0 with offset 0.0,
      // clamped to the range -1.0 to 1.0 with no delay.
      statement.Mode = BelneVel.Krl2.Contracts.IoMode.Signal;
      statement.SignalName = "SignalName";
      statement.Expression = "1.0*$VEL_ACT+0.0";
      statement.Delay = "0.0";
      statement.Minimum = "-1.0";
      statement.Maximum = "1.0";

      // Base runs last so it sees the statement with its defaults already set.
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
      // Hand-written copy of the defaults above; keep it in step with OnStatementCreated.
      // Indentation is fixed and the context is ignored.
      return "    ANOUT ON SignalName = 1.0*$VEL_ACT+0.0 DELAY = 0.0 MINIMUM = -1.0 MAXIMUM = 1.0";
    }    
  }
}
