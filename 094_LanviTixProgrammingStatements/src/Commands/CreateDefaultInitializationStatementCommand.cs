using System.ComponentModel.Composition;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Statements.Commands
{
  /// <summary>
  /// Command to add DefaultInitializationStatement 
  /// </summary>
  [Export(typeof(IStatementCommand))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  [CommandLocation("LogicInitialization", 0)]
  public class CreateDefaultInitializationStatementCommand : CreateStatementCommand<DefaultInitializationStatement>, IStatementContextCommand
  {
    /// <summary>
    /// The main constructor taking an information about present IProgrammingContext in LANDALIA.Sim.
    /// </summary>
    /// <param name="programmingContext">Runtime IProgrammingContext from LANDALIA.Sim which is preset with attribute Import.</param>
    /// <param name="simulationControl">Runtime ISimulationControl from LANDALIA.Sim.</param>
    [ImportingConstructor]
    public CreateDefaultInitializationStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl )
      : base( programmingContext,
              simulationControl,
              nameof( CreateDefaultInitializationStatementCommand ),
              Resources.DefaultInitialization,
              displayIcon: IconNames.DefaultInitializationStatementIcon )
    {
    }

    /// <inheritdoc />
    public IStatementContextCommand CreateForContext( IProgrammingContext context )
    {
      // A new instance per context, since the shared export is bound to the imported context.
      return new CreateDefaultInitializationStatementCommand( context, SimulationControl );
    }

    /// <summary>
    /// Returns true if KRL statement creation is supported.
    /// </summary>
    protected override bool IsKrlCreationSupported()
    {
      // The object statement gets no defaults here; the full INI block exists only in the KRL
      // text.
      return true;
    }

    /// <summary>
    /// KRL creation. 
    /// </summary>
    /// <param name="context">Context of the KRL statement creation that should be used for indentations.</param>
    protected override string CreateKrlStatement( Krl.IKrlStatementCreationContext context )
    {
      // A nested fold block: the outer INI fold wraps a BASISTECH part and an empty USER part.
      // Lines end in \r\n and each nesting level adds four spaces. Every ;FOLD needs its matching
      // ;ENDFOLD, or the fold structure of the module breaks.
      return "    ;FOLD INI;%{PE}\r\n"
        + "        ;FOLD BASISTECH INI\r\n"
        + "            GLOBAL INTERRUPT DECL 3 WHEN $STOPMESS == TRUE DO IR_STOPM()\r\n"
        + "            INTERRUPT ON 3\r\n"
        + "            BAS(#INITMOV, 0)\r\n"
        + "        ;ENDFOLD (BASISTECH INI)\r\n"
        + "        ;FOLD USER INI\r\n"
        + "            ;Make your modifications here\r\n"
        + "        ;ENDFOLD (USER INI)\r\n"
        + "    ;ENDFOLD (INI)";
    }
  }
}
