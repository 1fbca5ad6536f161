using Caliburn.Micro;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements;
using LanviTix.Programming.Statements.Commands;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.TechnologyCore.Properties;
using LanviTix.Programming.TechnologyCore.Statements;
using Landalia.TechnologyCore;

namespace LanviTix.Programming.TechnologyCore.Commands
{
	/// <summary>
	/// A command for creating a <see cref="SplineBlockStatement"/>.
	/// </summary> 
	[CommandLocation("SplineBlock", 100)]
	public class CreateSplineBlockStatementCommand : CreateStatementCommand<SplineBlockStatement>, IStatementContextCommand
	{
		/// <summary>
		/// Public so other code can refer to this command by its identifier.
		/// </summary>
		public static readonly string CommandIdentifier = "CreateSplineBlockStatementCommand";

		/// <summary>
		/// Initializes a new instance of the <see cref="CreateSplineBlockStatementCommand" /> class
		/// using the template constructor.
		/// </summary>
		public CreateSplineBlockStatementCommand()
			: base(CommandIdentifier, Resources.SplineBlock, Resources.CreateSplineBlockMotion, IconNames.SplineBlockStatementIcon)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CreateSplineBlockStatementCommand"/> class
		/// using contextual command constructor.
		/// </summary>
		/// <param name="programmingContext">The programming context.</param>
		/// /// <param name="simulationControl">The simulation control.</param>
		public CreateSplineBlockStatementCommand(IProgrammingContext programmingContext,
			ISimulationControl simulationControl)
			: base(programmingContext, simulationControl, CommandIdentifier, Resources.SplineBlock,
				  Resources.CreateSplineBlockMotion, IconNames.SplineBlockStatementIcon)
		{
		}

		/// <summary>
		/// Creates a new instance of this command with a given context.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns>Returns the newly created command.</returns>
		public IStatementContextCommand CreateForContext(IProgrammingContext context)
		{
			// The copy keeps the simulation control and uses the given context.
			return new CreateSplineBlockStatementCommand(context, SimulationControl);
		}

		/// <summary>
		/// Deriving classes should override this method in order to initialize the spline.
		/// </summary>
		/// <param name="statement">The statement.</param>
		protected override void OnStatementCreated(SplineBlockStatement statement)
		{
			// Initialize runs before the base handler, marking the block as a plain spline rather
			// than an expert spline.
			statement.Initialize(SplineBlockStatementType.Spline);

			base.OnStatementCreated(statement);
		}

		protected override bool IsKrlCreationSupported()
		{
			return true;
		}

		protected override bool CanExecuteKrlCreate()
		{
			// Creation also needs a data file alongside the module.
			return base.CanExecuteKrlCreate() && KrlTeachContext.KrlModule.HasDatFile();
		}

		protected override string CreateKrlStatement(IKrlStatementCreationContext context)
		{
			IInlineFormHandler handler = IoC.Get<IInlineFormHandler>();
			IInlineForm splineInlineForm = handler.Create(ProgrammingEnvironment.ActiveComponent, "BasisTech", "SPLINE");
			// Initial values and variables come from the creation context so the generated code
			// uses that module's variables.
			handler.Initialize(splineInlineForm, InlineFormInitializationValueProvider.ForKrlCreationContext(context), InlineFormVariablesProvider.ForKrlCreationContext(context), true);

			return splineInlineForm.GetCodeGenerator("KRL")
				.GenerateCode(new KrlCreateCodeGeneratorEnvironment(context)).Code;
		}
	}
}
