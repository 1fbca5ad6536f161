using TelveVo.Create3D;
using Caliburn.Micro;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.RoboTeam;
using LanviTix.Programming.Statements;
using LanviTix.Programming.Statements.Commands;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.TechnologyCore.Statements;
using Landalia.TechnologyCore;

namespace LanviTix.Programming.TechnologyCore.Commands
{
	/// <summary>
	/// Base for RoboTeam statements: each call creates a fresh inline form of type T from the
	/// identifier the subclass returns, so the statement and the generated code never share a form
	/// instance.
	/// </summary>
	public abstract class CreateRoboTeamStatementCommand<T> : CreateStatementCommand<InlineFormStatement> where T : IInlineForm
	{
		private IInlineFormHandler inlineFormHandler;
		private IOptionPackageInfo optionPackageInfo;

		/// <summary>
		/// Derived classes have to return a value that is used to identify the inline form type.
		/// </summary>
		/// <returns>Value identifying the type of inline form.</returns>
		protected abstract string GetIdentifier();

		/// <summary>
		/// Initializes a new instance of the <see cref="CreateRoboTeamStatementCommand{T}" /> class.
		/// </summary>
		/// <param name="identifier">The command identifier.</param>
		/// <param name="displayName">The command display name.</param>
		/// <param name="description">The command description.</param>
		/// <param name="iconName">The icon name.</param>
		protected CreateRoboTeamStatementCommand(string identifier, string displayName, string description, string iconName)
			: base(identifier, displayName, description, iconName)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CreateRoboTeamStatementCommand{T}" /> class.
		/// </summary>
		/// <param name="programmingContext">The programming context.</param>
		/// <param name="simulationControl">The simulation control.</param>
		/// <param name="identifier">The command identifier.</param>
		/// <param name="displayName">The command display name.</param>
		/// <param name="description">The command description.</param>
		/// <param name="iconName">The icon name.</param>
		protected CreateRoboTeamStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl, string identifier, string displayName, string description, string iconName)
			: base(programmingContext, simulationControl, identifier, displayName, description, iconName)
		{
		}

		/// <summary>
		/// Gets the inline form handler.
		/// </summary>
		/// <value>The inline form handler.</value>
		protected IInlineFormHandler InlineFormHandler
		{
			// Resolved lazily through the IoC container on first use, so the template instance can
			// be built before the container is ready.
			get { return inlineFormHandler ?? (inlineFormHandler = IoC.Get<IInlineFormHandler>()); }
		}

		/// <summary>
		/// Gets the option package info interface.
		/// </summary>
		/// <value>The option package info.</value>
		protected IOptionPackageInfo OptionPackageInfo
		{
			get { return optionPackageInfo ?? (optionPackageInfo = IoC.Get<IOptionPackageInfo>()); }
		}

		public override bool CanExecute()
		{
			if (!base.CanExecute())
				return false;

			IRobot robot = ProgrammingContext.ActiveComponent?.GetRobot();
			if (robot == null)
				return false;

			// The option check needs a robot component, so it runs only after the null robot case
			// is rejected.
			if (!OptionPackageInfo.IsOptionInstalled(robot.Component, "RoboTeam"))
				return false;

			// Installing the option is not enough; the robot component must also belong to a
			// RoboTeam.
			return robot.Component?.GetRoboTeam() != null;
		}

		protected T CreateInlineForm()
		{
			// The cast to T throws if the form registered under the identifier is not of type T.
			return (T)InlineFormHandler.Create(ProgrammingEnvironment.ActiveComponent, "BasisTech", GetIdentifier());
		}

		protected override string CreateKrlStatement(IKrlStatementCreationContext context)
		{
			T inlineForm = CreateInlineForm();
			// Hook runs before code generation so subclasses can set parameters that the generated
			// code reads.
			InitializeParametersForKrl(inlineForm);

			return inlineForm.GetCodeGenerator("KRL")
				.GenerateCode(new KrlCreateCodeGeneratorEnvironment(context)).Code;
		}

		protected virtual void InitializeParametersForKrl(T inlineForm)
		{
		}

		protected virtual void InitializeParametersForStatement(T inlineForm, InlineFormStatement statement)
		{
		}

		protected override bool IsKrlCreationSupported()
		{
			// Controller code is offered only when the active component is in a RoboTeam; a null
			// component also yields false.
			return ProgrammingContext.ActiveComponent?.GetRoboTeam() != null;
		}

		protected override void OnStatementCreated(InlineFormStatement statement)
		{
			T inlineForm = CreateInlineForm();
			// Parameters are set before Assign so the statement takes the initialized values, and
			// the name is copied from the form afterwards.
			InitializeParametersForStatement(inlineForm, statement);
			statement.Assign(inlineForm);
			statement.Name = inlineForm.Name;
			base.OnStatementCreated(statement);
		}
	}
}
