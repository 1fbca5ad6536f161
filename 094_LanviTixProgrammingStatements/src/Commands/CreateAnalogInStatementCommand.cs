using System.ComponentModel.Composition;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Statements.Commands
{
  /// <summary>
  /// Command to add AnalogInStatement 
  /// </summary>
  [Export(typeof(IStatementCommand))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  [CommandLocation("InputOutput", 101)]
  public class CreateAnalogInStatementCommand : CreateStatementCommand<AnalogInStatement>, IStatementContextCommand
  {
    /// <summary>
    /// The main constructor taking an information about present IProgrammingContext in LANDALIA.Sim.
    /// </summary>
    /// <param name="programmingContext">Runtime IProgrammingContext from LANDALIA.Sim which is preset with attribute Import.</param>
    /// <param name="simulationControl">Runtime ISimulationControl from LANDALIA.Sim.</param>
    [ImportingConstructor]
    public CreateAnalogInStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl )
      : base( programmingContext,
              simulationControl,
              nameof( CreateAnalogInStatementCommand ),
              Resources.AninDisplayName,
              displayIcon: IconNames.AnalogInStatementIcon )
    {
    }

    /// <inheritdoc />
    public IStatementContextCommand CreateForContext( IProgrammingContext context )
    {
      // A new instance is built per context rather than reusing this shared MEF export, so the
      // command acts on the given context while keeping the same simulation control.
      return new CreateAnalogInStatementCommand( context, SimulationControl );
    }

    /// <inheritdoc/>
    protected override void OnStatementCreated( AnalogInStatement statement )
    {
      // Placeholder values for a fresh statement; the expression is built from SignalName so the
      // two stay consistent if the default name changes.
      statement.Mode = BelneVel.Krl2.Contracts.IoMode.Signal;
      statement.SignalName = "MySignal";
      statement.Value = "MyValue";
      // With SignalName "MySignal" this yields "1.0 * MySignal + 0.0", a scale of 1.0 and offset
      // of 0.0.
      statement.Expression = "1.0 * " + statement.SignalName + " + 0.0";

      // Base is called after the defaults are set, so any base handling sees a filled-in
      // statement.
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
      // The text repeats the object defaults from OnStatementCreated by hand; changing one without
      // the other makes the two creation paths insert different statements. The context is not
      // used, so the indentation is fixed at four spaces.
      return "    ANIN ON MyValue = 1.0 * MySignal + 0.0";
    }    
  }
}
