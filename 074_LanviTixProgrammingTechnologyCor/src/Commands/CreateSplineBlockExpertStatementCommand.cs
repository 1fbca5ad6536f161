using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.Programming.Statements;
using LanviTix.Programming.Statements.Commands;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.TechnologyCore.Properties;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore.Statements;

namespace LanviTix.Programming.TechnologyCore.Commands
{
	/// <summary>
	/// A command for creating a <see cref="SplineBlockStatement"/>.
	/// </summary>
	[Export(typeof(IStatementCommand))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	[CommandLocation("ExpertSplineBlock", 100)]
	public class CreateSplineBlockExpertStatementCommand : CreateStatementCommand<SplineBlockStatement>,
		IStatementContextCommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CreateSplineBlockExpertStatementCommand"/> class
		/// using the template constructor.
		/// </summary>
		public CreateSplineBlockExpertStatementCommand()
			: base("CreateSplineBlockExpertStatementCommand", Resources.SplineBlockExpert,
				  Resources.CreateSplineBlockExpertMotion, IconNames.SplineBlockExpertStatementIcon)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CreateSplineBlockExpertStatementCommand"/> class
		/// using contextual command constructor.
		/// </summary>
		/// <param name="programmingContext">The programming context.</param>
		/// <param name="simulationControl">The simulation control.</param>
		public CreateSplineBlockExpertStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
			: base(programmingContext, simulationControl,
				"CreateSplineBlockExpertStatementCommand", Resources.SplineBlockExpert,
				Resources.CreateSplineBlockExpertMotion, IconNames.SplineBlockExpertStatementIcon)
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
			return new CreateSplineBlockExpertStatementCommand(context, SimulationControl);
		}

		/// <summary>
		/// Deriving classes should override this method in order to initialize the spline.
		/// </summary>
		/// <param name="statement">The statement.</param>
		protected override void OnStatementCreated(SplineBlockStatement statement)
		{
			// Initialize runs before the base handler so anything the base does sees a statement
			// already typed as an expert spline.
			statement.Initialize(SplineBlockStatementType.ExpertSpline);

			base.OnStatementCreated(statement);
		}

		protected override bool IsKrlCreationSupported()
		{
			return true;
		}

		protected override bool CanExecuteKrlCreate()
		{
			// Creation also needs a data file, because the new spline and frame variables are
			// declared in the module variables.
			return base.CanExecuteKrlCreate() && KrlTeachContext.KrlModule.HasDatFile();
		}

		protected override string CreateKrlStatement(IKrlStatementCreationContext context)
		{
			// Creates a fresh spline movement data variable and a frame data variable from the
			// current controller frame; both names feed the WITH assignments.
			string smSpecialVariableName = InitializeHelper.CreateNewSplineMovementDataVariable(
				context.ModuleVariables, MotionSplineBlockType.ExpertSpline);
			FrameData frameData = context.RobotController.ToFrameData();
			string interpolationVariableName = InitializeHelper.CreateNewFrameDataVariable(
				context.ModuleVariables, frameData);
			string initialAssignmentsBlock = InitializeHelper.GetDefaultSplineAssignments(
				MotionSplineBlockType.ExpertSpline, smSpecialVariableName, interpolationVariableName);

			// Produces a SPLINE WITH header, an indented empty line for the block body, and
			// ENDSPLINE, separated by CRLF.
			return $"SPLINE WITH {initialAssignmentsBlock}\r\n   " +
				$"\r\nENDSPLINE";
		}
	}
}
