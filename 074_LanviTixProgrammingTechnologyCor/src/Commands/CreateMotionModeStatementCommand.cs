/*
 * Creates a statement from the "BasisTech" "MOTIONMODE" inline form, both in the statement model
 * and as KRL text. Each path gets its own new form from CreateInlineForm. The KRL path sets no
 * parameters and uses no initialization providers, so its code comes from the form as the handler
 * creates it.
 */
using Caliburn.Micro;
using LanviTix.Programming.Statements;
using LanviTix.Programming.Statements.Commands;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.TechnologyCore.Properties;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using Landalia.TechnologyCore;
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore.Commands
{
  [ CommandLocation( "AdditionalMotionCommands", 50 ) ]
  public class CreateMotionModeStatementCommand : CreateStatementCommand<InlineFormStatement>, IStatementContextCommand, IStatementCommand
  {
    public CreateMotionModeStatementCommand() : base( nameof( CreateMotionModeStatementCommand ), LanviTix.Programming.TechnologyCore.Properties.Resources.MotionMode, LanviTix.Programming.TechnologyCore.Properties.Resources.MotionMode, LanviTix.Programming.Statements.Icons.IconNames.MotionModeStatementIcon )
    {
    }

    public CreateMotionModeStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl ) : base( programmingContext, simulationControl, nameof( CreateMotionModeStatementCommand ), LanviTix.Programming.TechnologyCore.Properties.Resources.MotionMode, LanviTix.Programming.TechnologyCore.Properties.Resources.MotionMode, LanviTix.Programming.Statements.Icons.IconNames.MotionModeStatementIcon )
    {
    }

    public IStatementContextCommand CreateForContext( IProgrammingContext context ) => new CreateMotionModeStatementCommand( context, SimulationControl );

    /// <summary>
    /// The form is assigned and the statement named before the base hook, so the hook sees a
    /// complete statement.
    /// </summary>
    protected override void OnStatementCreated( InlineFormStatement statement )
    {
      statement.Assign( CreateInlineForm() );
      statement.Name = LanviTix.Programming.TechnologyCore.Properties.Resources.MotionMode;
      base.OnStatementCreated( statement );
    }

    /// <summary>
    /// Returning true enables KRL creation for this command; the base class's own KRL gating still
    /// applies.
    /// </summary>
    protected override bool IsKrlCreationSupported() => true;

    /// <summary>
    /// The form is created fresh for every call and shares nothing with the model statement.
    /// </summary>
    protected override string CreateKrlStatement( IKrlStatementCreationContext context ) => CreateInlineForm().GetCodeGenerator( "KRL" ).GenerateCode( new KrlCreateCodeGeneratorEnvironment( context ) ).Code;

    /// <summary>
    /// Each call asks IoC for the handler again and returns a new form instance.
    /// </summary>
    private IInlineForm CreateInlineForm() => IoC.Get<IInlineFormHandler>( null ).Create( ProgrammingEnvironment.ActiveComponent, "BasisTech", "MOTIONMODE" );
  }
}
