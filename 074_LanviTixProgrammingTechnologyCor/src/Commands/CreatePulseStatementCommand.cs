/*
 * Creates pulse statements from the "BasisTech" "PULSE" inline form. Both the model path and the
 * KRL path start from a new form that CreateInlineForm has preset to output 1, state true. Unlike
 * the OUT command, KRL creation here adds no DAT-file check and relies only on the base class's
 * gating.
 */
using Caliburn.Micro;
using LanviTix.Programming.Statements;
using LanviTix.Programming.Statements.Commands;
using LanviTix.Programming.Statements.Commands.Krl;
using BelneVel.Krl2.Contracts;
using LanviTix.Programming.TechnologyCore.Properties;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using Landalia.TechnologyCore;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore.Commands
{
  [ CommandLocation( "InputOutput", 50 ) ]
  public class CreatePulseStatementCommand : CreateStatementCommand<InlineFormStatement>, IStatementContextCommand, IStatementCommand
  {
    public CreatePulseStatementCommand() : base( nameof( CreatePulseStatementCommand ), LanviTix.Programming.TechnologyCore.Properties.Resources.Pulse, LanviTix.Programming.TechnologyCore.Properties.Resources.Pulse, LanviTix.Programming.Statements.Icons.IconNames.PulseStatementIcon )
    {
    }

    public CreatePulseStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl ) : base( programmingContext, simulationControl, nameof( CreatePulseStatementCommand ), LanviTix.Programming.TechnologyCore.Properties.Resources.Pulse, LanviTix.Programming.TechnologyCore.Properties.Resources.Pulse, LanviTix.Programming.Statements.Icons.IconNames.PulseStatementIcon )
    {
    }

    public IStatementContextCommand CreateForContext( IProgrammingContext context ) => new CreatePulseStatementCommand( context, SimulationControl );

    /// <summary>
    /// The form is assigned, the statement is named with the Pulse resource, and then the base hook
    /// runs.
    /// </summary>
    protected override void OnStatementCreated( InlineFormStatement statement )
    {
      IInlineForm inlineForm = CreateInlineForm();
      statement.Assign( inlineForm );
      statement.Name = LanviTix.Programming.TechnologyCore.Properties.Resources.Pulse;
      base.OnStatementCreated( statement );
    }

    /// <summary>
    /// Returning true enables KRL creation, with only the base class's own gating.
    /// </summary>
    protected override bool IsKrlCreationSupported() => true;

    /// <summary>
    /// Each call generates code from a new form with the default parameters, not from any existing
    /// statement.
    /// </summary>
    protected override string CreateKrlStatement( IKrlStatementCreationContext context ) => CreateInlineForm().GetCodeGenerator( "KRL" ).GenerateCode( new KrlCreateCodeGeneratorEnvironment( context ) ).Code;

    /// <summary>
    /// Sets the defaults shared by both paths, IoNumber 1 and IoState true, before the form is
    /// returned.
    /// </summary>
    private IInlineForm CreateInlineForm()
    {
      IInlineForm inlineForm = IoC.Get<IInlineFormHandler>( null ).Create( ProgrammingEnvironment.ActiveComponent, "BasisTech", "PULSE" );
      inlineForm.SetParameterValue<int>( "IoNumber", 1 );
      inlineForm.SetParameterValue<bool>( "IoState", true );
      return inlineForm;
    }
  }
}
