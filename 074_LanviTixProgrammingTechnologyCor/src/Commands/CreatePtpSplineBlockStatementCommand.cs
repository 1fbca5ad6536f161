/*
 * Creates PTP spline blocks. In the model, the statement is initialized as
 * SplineBlockStatementType.PtpSpline. For KRL, a "BasisTech" "PTPSPLINE" inline form is created,
 * initialized from the creation context and rendered by its "KRL" generator. Unlike the expert
 * variant, this command never writes KRL text directly.
 */
using Caliburn.Micro;
using LanviTix.Programming.Statements;
using LanviTix.Programming.Statements.Commands;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.TechnologyCore.Properties;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using Landalia.TechnologyCore;
using System.ComponentModel.Composition;

namespace LanviTix.Programming.TechnologyCore.Commands
{
  [ CommandLocation( "SplineBlock", 50 ) ]
  public class CreatePtpSplineBlockStatementCommand : CreateStatementCommand<SplineBlockStatement>, IStatementContextCommand, IStatementCommand
  {
    /// <summary>
    /// Public so that other code can refer to this command by identifier.
    /// </summary>
    public static readonly string CommandIdentifier = "CreatePtpSplineBlockStatementCommand";

    public CreatePtpSplineBlockStatementCommand() : base( CreatePtpSplineBlockStatementCommand.CommandIdentifier, LanviTix.Programming.TechnologyCore.Properties.Resources.PtpSplineBlock, LanviTix.Programming.TechnologyCore.Properties.Resources.CreatePtpSplineBlockMotion, LanviTix.Programming.Statements.Icons.IconNames.PtpSplineBlockStatementIcon )
    {
    }

    public CreatePtpSplineBlockStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl ) : base( programmingContext, simulationControl, CreatePtpSplineBlockStatementCommand.CommandIdentifier, LanviTix.Programming.TechnologyCore.Properties.Resources.PtpSplineBlock, LanviTix.Programming.TechnologyCore.Properties.Resources.CreatePtpSplineBlockMotion, LanviTix.Programming.Statements.Icons.IconNames.PtpSplineBlockStatementIcon )
    {
    }

    public IStatementContextCommand CreateForContext( IProgrammingContext context ) => new CreatePtpSplineBlockStatementCommand( context, SimulationControl );

    /// <summary>
    /// Only the block type is set here, and it is set before the base hook runs.
    /// </summary>
    protected override void OnStatementCreated( SplineBlockStatement statement )
    {
      statement.Initialize( SplineBlockStatementType.PtpSpline );
      base.OnStatementCreated( statement );
    }

    protected override bool IsKrlCreationSupported() => true;

    /// <summary>
    /// KRL creation also requires a DAT file in the module; HasDatFile is called only after the
    /// base check passes.
    /// </summary>
    protected override bool CanExecuteKrlCreate() => base.CanExecuteKrlCreate() && this.KrlTeachContext.KrlModule.HasDatFile();

    /// <summary>
    /// Follows the same create, initialize, generate sequence as the inline-form motion commands.
    /// </summary>
    protected override string CreateKrlStatement( IKrlStatementCreationContext context )
    {
      IInlineFormHandler service = IoC.Get<IInlineFormHandler>( null );
      IInlineForm inlineForm = service.Create( ProgrammingEnvironment.ActiveComponent, "BasisTech", "PTPSPLINE" );
      // The value and variable providers are built from the same creation context that is later
      // passed to the code generator environment.
      service.Initialize( inlineForm, InlineFormInitializationValueProvider.ForKrlCreationContext( context ), InlineFormVariablesProvider.ForKrlCreationContext( context ), true );
      return inlineForm.GetCodeGenerator( "KRL" ).GenerateCode(new KrlCreateCodeGeneratorEnvironment( context ) ).Code;
    }
  }
}
