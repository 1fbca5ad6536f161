/*
 * Creates "set output" statements from the "BasisTech" "OUT" inline form. Both the model path and
 * the KRL path start from a new form that CreateInlineForm has preset to output 1, state true. KRL
 * creation also requires the KRL module to have a DAT file, a check that the otherwise identical
 * pulse command does not make.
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
  [ CommandLocation( "InputOutput", 40 ) ]
  public class CreateOutStatementCommand : CreateStatementCommand<InlineFormStatement>, IStatementContextCommand, IStatementCommand
  {
    public CreateOutStatementCommand() : base( nameof( CreateOutStatementCommand ), LanviTix.Programming.TechnologyCore.Properties.Resources.SetOutput, LanviTix.Programming.TechnologyCore.Properties.Resources.SetOutput, LanviTix.Programming.Statements.Icons.IconNames.SetOutputStatementIcon )
    {
    }

    public CreateOutStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl ) : base( programmingContext, simulationControl, nameof( CreateOutStatementCommand ), LanviTix.Programming.TechnologyCore.Properties.Resources.SetOutput, LanviTix.Programming.TechnologyCore.Properties.Resources.SetOutput, LanviTix.Programming.Statements.Icons.IconNames.SetOutputStatementIcon )
    {
    }

    public IStatementContextCommand CreateForContext( IProgrammingContext context ) => new CreateOutStatementCommand( context, SimulationControl );

    /// <summary>
    /// A new form is assigned, then the resource name is set, then the base hook runs.
    /// </summary>
    protected override void OnStatementCreated( InlineFormStatement statement )
    {
      IInlineForm inlineForm = CreateInlineForm();
      statement.Assign( inlineForm );
      statement.Name = LanviTix.Programming.TechnologyCore.Properties.Resources.SetOutput;
      base.OnStatementCreated( statement );
    }

    /// <summary>
    /// Returning true enables KRL creation; CanExecuteKrlCreate below narrows when it is actually
    /// allowed.
    /// </summary>
    protected override bool IsKrlCreationSupported() => true;

    /// <summary>
    /// Because &amp;&amp; short-circuits, HasDatFile is called only after the base check passes.
    /// </summary>
    protected override bool CanExecuteKrlCreate() => base.CanExecuteKrlCreate() && this.KrlTeachContext.KrlModule.HasDatFile();

    /// <summary>
    /// The code is generated from a new form carrying the same defaults as the model path.
    /// </summary>
    protected override string CreateKrlStatement( IKrlStatementCreationContext context ) => CreateInlineForm().GetCodeGenerator( "KRL" ).GenerateCode( new KrlCreateCodeGeneratorEnvironment( context ) ).Code;

    /// <summary>
    /// Sets the defaults shared by both paths, IoNumber 1 and IoState true, before the form is
    /// returned.
    /// </summary>
    private IInlineForm CreateInlineForm()
    {
      IInlineForm inlineForm = IoC.Get<IInlineFormHandler>( null ).Create( ProgrammingEnvironment.ActiveComponent, "BasisTech", "OUT" );
      inlineForm.SetParameterValue<int>( "IoNumber", 1 );
      inlineForm.SetParameterValue<bool>( "IoState", true );
      return inlineForm;
    }
  }
}
