/*
 * Offers a timer command in the Miscellaneous group that adds a timer statement in one of two
 * ways. For a statement program, it creates a BasisTech "Timer" inline form and attaches it to a
 * new InlineFormStatement. For a KRL module, it has the technology's Timer inline form generate
 * KRL text. Both paths set TimerBlending to false before use. The KRL path is open only when the
 * base checks pass and the active module has a dat file.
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
	[CommandLocation("Miscellaneous", 300)]
	public class CreateTimerStatementCommand : CreateStatementCommand<InlineFormStatement>, IStatementContextCommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CreateTimerStatementCommand"/> class.
		/// </summary>
		public CreateTimerStatementCommand()
			: base("CreateTimerStatementCommand", Resources.Timer, null, IconNames.TimerStatementIcon)
		{
		}

		public CreateTimerStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
			: base(programmingContext, simulationControl, "CreateTimerStatementCommand", Resources.Timer, null, IconNames.TimerStatementIcon)
		{
		}

		public IStatementContextCommand CreateForContext(IProgrammingContext context)
		{
			return new CreateTimerStatementCommand(context, SimulationControl);
		}

		/// <summary>
		/// The form is created, configured, assigned and the statement named before
		/// base.OnStatementCreated runs, so the base sees a fully set-up statement.
		/// </summary>
		protected override void OnStatementCreated(InlineFormStatement statement)
		{
			IInlineFormHandler inlineFormHandler = IoC.Get<IInlineFormHandler>();
			IInlineForm inlineForm = inlineFormHandler.Create(ProgrammingEnvironment.ActiveComponent, "BasisTech", "Timer");
			// Every new timer form starts with blending switched off.
			inlineForm.SetParameterValue("TimerBlending", false);
			statement.Assign(inlineForm);
			statement.Name = Resources.Timer;

			base.OnStatementCreated(statement);
		}

		protected override bool IsKrlCreationSupported()
		{
			return true;
		}

		/// <summary>
		/// Adds a check that the active KRL module has a dat file; without one the KRL command
		/// cannot run.
		/// </summary>
		protected override bool CanExecuteKrlCreate()
		{
			return base.CanExecuteKrlCreate() && KrlTeachContext.KrlModule.HasDatFile();
		}

		protected override string CreateKrlStatement(IKrlStatementCreationContext context)
		{
			// Takes the Timer form from the BasisTech technology of the active component, not from
			// the inline form handler. It then turns off blending and returns only the Code of the
			// KRL generator's result.
			IInlineForm timerInlineForm = IoC.Get<ITechnologyManager>()
				.GetTechnology(ProgrammingEnvironment.ActiveComponent, "BasisTech")
				.GetInlineForm("Timer");
			timerInlineForm.SetParameterValue("TimerBlending", false);

			return timerInlineForm.GetCodeGenerator("KRL")
				.GenerateCode(new KrlCreateCodeGeneratorEnvironment(context)).Code;
		}
	}
}
