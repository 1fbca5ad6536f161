	/*
	 * Registers, through MEF, one shared command that creates a TriggerStatement, listed under
	 * input/output and under additional motion commands. In the statement view, creation inside a
	 * path is allowed only when that path supports TRIGGER elements of the PATH kind. In the KRL
	 * view, creation is enabled, and a fixed placeholder trigger line is inserted after the
	 * selected statement. The user then has to edit that line. The base class chooses between the
	 * two routes each time Execute runs.
	 */
	namespace LanviTix.Programming.Statements.Commands
{
	using System.Linq;
    using System.ComponentModel.Composition;
    using LanviTix.Programming.Statements.Commands.Krl;
    using LanviTix.ProgrammingCore;
    using LanviTix.Programming.Statements.Properties;
    using LanviTix.Programming.Statements.Icons;

	/// <summary>
	/// Command for creating <see cref="TriggerStatement"/>
	/// </summary>
	[CommandLocationAttribute("InputOutput", 60)]
	[CommandLocationAttribute("AdditionalMotionCommands", 100)]
	[Export(typeof(IStatementCommand))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class CreateTriggerStatementCommand : CreateStatementCommand<TriggerStatement>, IStatementContextCommand
	{
		#region DataMembers

		#region Fields

		#endregion Fields

		#endregion DataMembers

		#region Constructor
	
		/// <summary>
		/// Subscribes through the base constructor to context and simulation events, so each
		/// instance must be disposed to release them.
		/// </summary>
		[ImportingConstructor]
		public CreateTriggerStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl) :
			 base(programmingContext, simulationControl, nameof(CreateTriggerStatementCommand), Resources.Trigger, Resources.TriggerDescription, IconNames.TriggerStatementIcon)
		{
		}
		#endregion Constructor

		#region Property

		#endregion Property

		#region IStatementContextCommand

		/// <inheritdoc/>
		public IStatementContextCommand CreateForContext(IProgrammingContext context)
		{
			// The copy serves the given context but reuses this instance's simulation control; it
			// needs its own Dispose.
			return new CreateTriggerStatementCommand(context, this.SimulationControl);
		}
		#endregion IStatementContextCommand

		#region Methods

		/// <inheritdoc/>
		protected override bool CanExecuteStatementCreate()
		{
			// With no active scope nothing can be inserted, so the command is disabled.
			if (!this.HasActiveScope)
			{
				return false;
			}

			// Compares each supported type with PathElementType("TRIGGER", "PATH"); a path
			// offering only other element types blocks creation, and no enclosing path allows it.
			return this.ActivePath == null || this.ActivePath.GetSupportedPathElementTypes().Any(t => t == new PathElementType("TRIGGER", "PATH"));
		}

		/// <inheritdoc/>
		protected override bool CanExecuteKrlCreate()
		{
			var krlTeachContext = this.ProgrammingEnvironment.KrlTeachContext;

			// Matches the base checks except that the spline-block test is dropped, so the command
			// stays enabled on a line inside a spline block.
			return this.IsKrlCreationSupported()
				&& krlTeachContext.IsSynchronizedWithKrlModule
				&& !krlTeachContext.IsKrlReadOnly
				&& krlTeachContext.IsSingleLineSelected()
				&& krlTeachContext.GetSelectedFunction() != null
				&& krlTeachContext.GetSelectedStatement() != null
				&& !krlTeachContext.IsSelectedLineInsideInlineFormFold();
		}

		/// <inheritdoc/>
		protected override bool IsKrlCreationSupported()
		{
			// Returning true enables the KRL branch, and Execute then inserts the text from
			// CreateKrlStatement.
			return true;
		}

		/// <inheritdoc/>
		protected override string CreateKrlStatement(IKrlStatementCreationContext context)
		{
			// Due to restrictions in the robot the full turtle statement of KRL statements with TurtleReferencer doesn't work due to the typed analog output reference.
			// Insert a default value and the user is forced to adjust the value.
			return "    " + @"TRIGGER WHEN PATH = 0 DELAY = 0 DO $OUT[1]=TRUE";
		}
		#endregion Methods

		#region Private

		#region Fields

		#endregion Fields

		#endregion Private
	}
}
