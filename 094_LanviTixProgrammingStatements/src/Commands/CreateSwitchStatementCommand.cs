	/*
	 * Registers a shared command that inserts a SwitchStatement. In the statement view, the base
	 * inserts the switch at the computed index and then calls OnStatementCreated, which fills it
	 * with three placeholder cases. Each case gets a commented empty line as its body. In the KRL
	 * view, it returns an equivalent SWITCH text block, which the base formats, indents and
	 * inserts after the selected statement. Statement creation follows the base rule: there must
	 * be an active scope, and it must not lie within a path.
	 */
	namespace LanviTix.Programming.Statements.Commands
{
    using System.ComponentModel.Composition;
    using LanviTix.Programming.Statements.Commands.Krl;
    using LanviTix.ProgrammingCore;
    using LanviTix.Programming.Statements.Properties;
    using LanviTix.Programming.Statements.Icons;

	/// <summary>
	/// Command for creating <see cref="SwitchStatement"/>
	/// </summary>
	[CommandLocationAttribute("ControlFlow", 200)]
	[Export(typeof(IStatementCommand))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class CreateSwitchStatementCommand : CreateStatementCommand<SwitchStatement>, IStatementContextCommand
	{
		#region DataMembers

		#region Fields

		#endregion Fields

		#endregion DataMembers

		#region Constructor
	
		[ImportingConstructor]
		public CreateSwitchStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl) :
			 base(programmingContext, simulationControl, nameof(CreateSwitchStatementCommand), Resources.Switch, Resources.SwitchDescription, IconNames.SwitchStatementIcon)
		{
		}
		#endregion Constructor

		#region Property

		#endregion Property

		#region IStatementContextCommand

		/// <inheritdoc/>
		public IStatementContextCommand CreateForContext(IProgrammingContext context)
		{
			// Builds a context-bound copy; it subscribes to that context's events and must be
			// disposed separately.
			return new CreateSwitchStatementCommand(context, this.SimulationControl);
		}
		#endregion IStatementContextCommand

		#region Methods

		/// <inheritdoc/>
		protected override void OnStatementCreated(SwitchStatement statement)
		{
			// The cases are added right after the switch is placed in its scope, so it is already
			// filled when Execute selects it.
			this.AddDefaultCases(statement);

			base.OnStatementCreated(statement);
		}

		/// <inheritdoc/>
		protected override bool IsKrlCreationSupported()
		{
			// Enables the KRL branch of CanExecute and routes Execute to the template below.
			return true;
		}

		/// <inheritdoc/>
		protected override string CreateKrlStatement(IKrlStatementCreationContext context)
		{
			// The template has 8 lines separated by "\n"; ComputeLines in the base normalises line
			// endings, so the selection after insertion still lands correctly.
			return "    " + "SWITCH Expression\n" +
				"        CASE value1\n" +
				"            ;insert your statements here\n" +
				"        CASE value2\n" +
				"            ;insert your statements here\n" +
				"        DEFAULT\n" +
				"            ;insert your statements here\n" +
				"    ENDSWITCH";
		}
		#endregion Methods

		#region Private

		#region Fields

		#endregion Fields

		private void AddDefaultCases(SwitchStatement statement)
		{
			this.AddSwitchCase(statement, "value1");
			this.AddSwitchCase(statement, "value2");
			// The third case gets empty constants, unlike the two named placeholders; this gives
			// the same order as CASE value1, CASE value2 and DEFAULT in the KRL template.
			this.AddSwitchCase(statement, string.Empty);
		}

		private void AddSwitchCase(SwitchStatement statement, string switchId)
		{
			// Each call creates one case under the switch and gives it a single commented empty
			// line as its body.
			var switchCase = statement.AddStatement<SwitchCaseStatement>();
			switchCase.Constants = switchId;
			var emptyStatement = switchCase.AddStatement<EmptyLineStatement>();
			emptyStatement.Comment = "insert your statements here";
		}
		#endregion Private
	}
}
