using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;

namespace LanviTix.Programming.Statements.Commands
{
  /// <summary>
  /// Command to add FoldStatement 
  /// </summary>
  [Export(typeof(IStatementCommand))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  [CommandLocation("Comments", 100)]
  public class CreateFoldStatementCommand : CreateStatementCommand<FoldStatement>, IStatementContextCommand
  {
    /// <summary>
    /// The main constructor taking an information about present IProgrammingContext in LANDALIA.Sim.
    /// </summary>
    /// <param name="programmingContext">Runtime IProgrammingContext from LANDALIA.Sim which is preset with attribute Import.</param>
    /// <param name="simulationControl">Runtime ISimulationControl from LANDALIA.Sim.</param>
    [ImportingConstructor]
    public CreateFoldStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl )
      : base( programmingContext,
              simulationControl,
              "CreateFoldStatement",
              "FOLD",
              displayIcon: IconNames.FoldStatementIcon )
    {
    }

    /// <inheritdoc />
    public IStatementContextCommand CreateForContext( IProgrammingContext context )
    {
      // A per-context instance, since the MEF export is shared.
      return new CreateFoldStatementCommand( context, SimulationControl );
    }

    /// <inheritdoc />
    protected override bool CanExecuteStatementCreate()
    {
      // Without an active scope there is nowhere to insert the fold.
      if( !HasActiveScope )
        return false;

      // When a path is active, it must list FOLD among its supported element types.
      if( ActivePath != null )
        return ActivePath.GetSupportedPathElementTypes().Any( t => t == new PathElementType( "FOLD" ) );

      // With no active path a fold is still allowed, unlike CONST_VEL, which is refused.
      return true;
    }

    /// <inheritdoc />
    protected override bool CanExecuteKrlCreate()
    {
      // These checks cover inserting into the KRL module text.
      var teach = ProgrammingEnvironment.KrlTeachContext;

      // The module must mirror the program and be writable before text is inserted.
      if( !IsKrlCreationSupported() || !teach.IsSynchronizedWithKrlModule || teach.IsKrlReadOnly )
        return false;

      // single line must be selected to create a KRL statement
      if( !teach.IsSingleLineSelected() || ( teach.GetSelectedFunction() == null ) || ( teach.GetSelectedStatement() == null ) )
        return false;

      // function must not be inside code folding (e.g. INLINE FORM)
      if( teach.IsSelectedLineInsideInlineFormFold() )
        return false;

      // Passes only with one editable line inside a function and outside an inline form fold.
      return true;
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
      // An empty fold pair with \r\n between the lines; both markers are needed for the fold to be
      // well formed.
      return "    ;FOLD\r\n"
             + "    ;ENDFOLD";
    }    
  }
}
