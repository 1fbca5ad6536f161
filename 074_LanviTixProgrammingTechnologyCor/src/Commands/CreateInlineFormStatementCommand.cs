/*
 * Creates an InlineFormStatement for any technology and inline-form name pair. The form name also
 * serves as the base identifier, display name, description and icon name, and the form itself is
 * created from the handler only when the statement is created.
 */
using Caliburn.Micro;
using LanviTix.Programming.Statements.Commands;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using System;
using System.ComponentModel.Composition;

namespace LanviTix.Programming.TechnologyCore.Commands
{
  [ CommandLocation( "TpBasis", 0 ) ]
  public class CreateInlineFormStatementCommand : CreateStatementCommand<InlineFormStatement>, IStatementContextCommand, IStatementCommand
  {
    /// <summary>
    /// Both names are kept so that CreateForContext can build a context-bound copy with the same
    /// form.
    /// </summary>
    private readonly string technologyName;
    private readonly string inlineFormName;

    /// <summary>
    /// A null technologyName or inlineFormName throws ArgumentNullException.
    /// </summary>
    public CreateInlineFormStatementCommand( string technologyName, string inlineFormName ) : base( inlineFormName, inlineFormName, inlineFormName, inlineFormName )
    {
      this.technologyName = technologyName ?? throw new ArgumentNullException( nameof( technologyName ) );
      this.inlineFormName = inlineFormName ?? throw new ArgumentNullException( nameof( inlineFormName ) );
    }

    public CreateInlineFormStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl, string technologyName, string inlineFormName ) : base( programmingContext, simulationControl, inlineFormName, inlineFormName, inlineFormName, inlineFormName )
    {
      this.technologyName = technologyName ?? throw new ArgumentNullException( nameof( technologyName ) );
      this.inlineFormName = inlineFormName ?? throw new ArgumentNullException( nameof( inlineFormName ) );
    }

    /// <summary>
    /// The copy shares this command's SimulationControl but uses the given context.
    /// </summary>
    public IStatementContextCommand CreateForContext( IProgrammingContext context ) => new CreateInlineFormStatementCommand( context, SimulationControl, technologyName, inlineFormName );

    protected override void OnStatementCreated( InlineFormStatement statement )
    {
      // The form is created and assigned before the base hook runs, so base.OnStatementCreated
      // already sees an initialized statement.
      statement.Initialize( IoC.Get<IInlineFormHandler>( null ).Create( ProgrammingEnvironment.ActiveComponent, technologyName, inlineFormName ) );
      base.OnStatementCreated( statement );
    }
  }
}
