	/*
	 * Registers a shared command that adds a SwitchCaseStatement, but only while the active scope
	 * is itself a SwitchStatement. IsKrlCreationSupported is not overridden, so in the KRL view
	 * the base check returns false and the command stays disabled.
	 */
	namespace LanviTix.Programming.Statements.Commands
{
    using System.ComponentModel.Composition;
    using LanviTix.ProgrammingCore;
    using LanviTix.Programming.Statements.Properties;
    using LanviTix.Programming.Statements.Icons;

	/// <summary>
	/// Command for creating <see cref="SwitchCaseStatement"/>
	/// </summary>
	[CommandLocationAttribute("ControlFlow", 300)]
	[Export(typeof(IStatementCommand))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class CreateSwitchCaseStatementCommand : CreateStatementCommand<SwitchCaseStatement>, IStatementContextCommand
	{
		#region DataMembers

		#region Fields

		#endregion Fields

		#endregion DataMembers

		#region Constructor
	
		[ImportingConstructor]
		public CreateSwitchCaseStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl) :
			 base(programmingContext, simulationControl, nameof(CreateSwitchCaseStatementCommand), Resources.SwitchCase, null, IconNames.SwitchCaseStatementIcon)
		{
		}
		#endregion Constructor

		#region Property

		#endregion Property

		#region IStatementContextCommand

		/// <inheritdoc/>
		public override bool CanExecute()
		{
			// The base checks must pass first: simulation not running, a KSS robot with KRL
			// activated, a writable program, and the rules for the current view.
			if (!base.CanExecute())
			{
				return false;
			}

			// Any active scope that is not a SwitchStatement disables the command, even when the
			// base checks pass.
			if (!(this.TeachContext.ActiveScope is SwitchStatement))
			{
				return false;
			}

			return true;
		}

		/// <inheritdoc/>
		public IStatementContextCommand CreateForContext(IProgrammingContext context)
		{
			// The copy is bound to the given context and subscribes to its events, so it needs its
			// own Dispose.
			return new CreateSwitchCaseStatementCommand(context, this.SimulationControl);
		}
		#endregion IStatementContextCommand

		#region Methods


		#endregion Methods

		#region Private

		#region Fields

		#endregion Fields

		#endregion Private
	}
}
