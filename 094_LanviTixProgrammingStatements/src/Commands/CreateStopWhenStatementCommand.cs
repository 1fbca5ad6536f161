	/*
	 * Registers, through MEF, one shared command that inserts a StopWhenStatement, listed in two
	 * menu groups. The base class picks the route on each Execute: in the statement view it adds
	 * the statement to the active scope, and in the KRL view it writes code into the editor. This
	 * class limits statement creation inside a path to paths that accept STOPWHEN elements. It
	 * also turns on KRL creation and supplies the placeholder line that gets inserted.
	 * CreateForContext builds a separate instance for another programming context that shares the
	 * same simulation control.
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
	/// Command for creating <see cref="StopWhenStatement"/>
	/// </summary>
	[CommandLocationAttribute("InputOutput", 70)]
	[CommandLocationAttribute("AdditionalMotionCommands", 150)]
	[Export(typeof(IStatementCommand))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class CreateStopWhenStatementCommand : CreateStatementCommand<StopWhenStatement>, IStatementContextCommand
	{
		#region DataMembers

		#region Fields

		#endregion Fields

		#endregion DataMembers

		#region Constructor
	
		/// <summary>
		/// The base constructor subscribes to events on both injected services, so every instance,
		/// including ones made by CreateForContext, must be disposed to unsubscribe.
		/// </summary>
		[ImportingConstructor]
		public CreateStopWhenStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl) :
			 base(programmingContext, simulationControl, nameof(CreateStopWhenStatementCommand), Resources.StopWhen, Resources.StopWhenDescription, IconNames.StopWhenStatementIcon)
		{
		}
		#endregion Constructor

		#region Property

		#endregion Property

		#region IStatementContextCommand

		/// <inheritdoc/>
		public IStatementContextCommand CreateForContext(IProgrammingContext context)
		{
			// The new instance subscribes to the given context's events; whoever receives it is
			// responsible for disposing it.
			return new CreateStopWhenStatementCommand(context, this.SimulationControl);
		}
		#endregion IStatementContextCommand

		#region Methods

		/// <inheritdoc/>
		protected override bool CanExecuteStatementCreate()
		{
			// Without an active scope there is nowhere to insert, so creation is refused before
			// the path is looked at.
			if (!this.HasActiveScope)
			{
				return false;
			}

			// The base rule refuses any scope that lies within a path; here a path is accepted if
			// one of its supported element types equals PathElementType("STOPWHEN"). Outside any
			// path, creation is always allowed.
			return this.ActivePath == null || this.ActivePath.GetSupportedPathElementTypes().Any(t => t == new PathElementType("STOPWHEN"));
		}

		/// <inheritdoc/>
		protected override bool CanExecuteKrlCreate()
		{
			var krlTeachContext = this.ProgrammingEnvironment.KrlTeachContext;

			// These are the base checks minus the spline-block test, so a selected line inside a
			// spline block does not disable KRL creation for this command.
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
			// Returning true passes the first KRL check and makes Execute use CreateKrlStatement
			// below instead of the base version, which throws.
			return true;
		}

		/// <inheritdoc/>
		protected override string CreateKrlStatement(IKrlStatementCreationContext context)
		{
			// Due to restrictions in the robot the full turtle statement of KRL statements with TurtleReferencer doesn't work due to the typed analog output reference.
			// Insert a default value and the user is forced to adjust the value.
			return "    " + @"STOP WHEN PATH=0 ONSTART IF TRUE";
		}
		#endregion Methods

		#region Private

		#region Fields

		#endregion Fields

		#endregion Private
	}
}
