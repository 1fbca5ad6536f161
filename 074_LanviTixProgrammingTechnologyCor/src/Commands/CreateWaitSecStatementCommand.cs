/*
 * Offers a WAIT SEC command in the Miscellaneous group. It either attaches a BasisTech "WaitSec"
 * inline form to a new InlineFormStatement or writes that form's KRL code into a module. Both
 * paths get the form from the technology manager for the active component and set UseInlineForm to
 * false first, so the statement and the KRL text start from the same setting. The KRL path is open
 * only when the base checks pass and the module has a dat file.
 */
using Caliburn.Micro;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Commands;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.TechnologyCore.Properties;
using LanviTix.Programming.TechnologyCore.Statements;
using Landalia.TechnologyCore;

namespace LanviTix.Programming.TechnologyCore.Commands
{
	/// <summary>
	/// Creates a WAIT SEC action block statement.
	/// </summary>
	[CommandLocation("Miscellaneous", 200)]
	public class CreateWaitSecStatementCommand : CreateStatementCommand<InlineFormStatement>,
		IStatementContextCommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CreateWaitSecStatementCommand"/> class.
		/// </summary>
		public CreateWaitSecStatementCommand()
			: base("CreateWaitSecStatementCommand", Resources.WaitSec, Resources.WaitSecDescription, IconNames.WaitSecStatementIcon)
		{
		}

		public CreateWaitSecStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
			: base(programmingContext, simulationControl, "CreateWaitSecStatementCommand", Resources.WaitSec, Resources.WaitSecDescription, IconNames.WaitSecStatementIcon)
		{
		}

		/// <summary>
		/// Returns a copy bound to the given context that keeps this instance's simulation control.
		/// </summary>
		public IStatementContextCommand CreateForContext(IProgrammingContext context)
		{
			return new CreateWaitSecStatementCommand(context, SimulationControl);
		}

		/// <summary>
		/// Configures the form, assigns it and sets the WaitSec name before calling the base, so
		/// the statement is complete when base handling runs.
		/// </summary>
		protected override void OnStatementCreated(InlineFormStatement statement)
		{
			IInlineForm waitSecInlineForm = IoC.Get<ITechnologyManager>()
				.GetTechnology(ProgrammingEnvironment.ActiveComponent, "BasisTech")
				.GetInlineForm("WaitSec");
			waitSecInlineForm.SetParameterValue("UseInlineForm", false);
			statement.Assign(waitSecInlineForm);
			statement.Name = Resources.WaitSec;
			
			base.OnStatementCreated(statement);
		}

		protected override bool IsKrlCreationSupported()
		{
			return true;
		}

		/// <summary>
		/// Besides the base checks, the module must have a dat file for KRL creation.
		/// </summary>
		protected override bool CanExecuteKrlCreate()
		{
			return base.CanExecuteKrlCreate() && KrlTeachContext.KrlModule.HasDatFile();
		}

		/// <summary>
		/// Returns only the Code string from the KRL generator, which runs in a
		/// KrlCreateCodeGeneratorEnvironment wrapping the creation context.
		/// </summary>
		protected override string CreateKrlStatement(IKrlStatementCreationContext context)
		{
			IInlineForm waitSecInlineForm = IoC.Get<ITechnologyManager>()
				.GetTechnology(ProgrammingEnvironment.ActiveComponent, "BasisTech")
				.GetInlineForm("WaitSec");
			waitSecInlineForm.SetParameterValue("UseInlineForm", false);

			return waitSecInlineForm.GetCodeGenerator("KRL")
				.GenerateCode(new KrlCreateCodeGeneratorEnvironment(context)).Code;
		}
	}
}
