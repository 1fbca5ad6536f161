using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;

namespace LanviTix.Programming.Statements.Commands
{
  /// <summary>
  /// Command to add ConstantVelocityStatement 
  /// </summary>
  [Export(typeof(IStatementCommand))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  [CommandLocation("AdditionalMotionCommands", 200)]
  public class CreateConstantVelocityStatementCommand : CreateStatementCommand<ConstantVelocityStatement>, IStatementContextCommand
  {
    /// <summary>
    /// The main constructor taking an information about present IProgrammingContext in LANDALIA.Sim.
    /// </summary>
    /// <param name="programmingContext">Runtime IProgrammingContext from LANDALIA.Sim which is preset with attribute Import.</param>
    /// <param name="simulationControl">Runtime ISimulationControl from LANDALIA.Sim.</param>
    [ImportingConstructor]
    public CreateConstantVelocityStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl )
      : base( programmingContext,
              simulationControl,
              nameof( CreateConstantVelocityStatementCommand ),
              Resources.ConstantVelocity,
              string.Empty,
              IconNames.ConstantVelocityStatementIcon )
    {
    }

    /// <inheritdoc />
    public IStatementContextCommand CreateForContext( IProgrammingContext context )
    {
      // A per-context instance, since the exported one is shared.
      return new CreateConstantVelocityStatementCommand( context, SimulationControl );
    }

    /// <inheritdoc />
    protected override bool CanExecuteStatementCreate()
    {
      // Without an active scope there is nowhere to insert the statement.
      if( !HasActiveScope )
        return false;

      // Only paths that list a CONSTANTVELOCITY element type accept it.
      if( ActivePath != null )
        return ActivePath.GetSupportedPathElementTypes().Any( t => t == new PathElementType( "CONSTANTVELOCITY" ) );

      // With no active path this command is disabled, unlike the FOLD command, which allows
      // insertion with no path.
      return false;
    }

    /// <inheritdoc />
    protected override bool CanExecuteKrlCreate()
    {
      // These checks cover editing the KRL module text, separate from the object checks above.
      var teach = ProgrammingEnvironment.KrlTeachContext;

      // Text can only be inserted while the module mirrors the program and is writable.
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
      // No leading indentation, unlike most KRL texts here; the context is ignored.
      return "CONST_VEL START = 0 ONSTART";
    }    
  }
}
