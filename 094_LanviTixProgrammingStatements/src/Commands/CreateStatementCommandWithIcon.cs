namespace LanviTix.Programming.Statements.Commands
{
	using LanviTix.ProgrammingCore;
	using TelveVo.Create3D;

	/// <summary>
	/// The form of the constructor without a description, naming only the command's icon.
	/// </summary>
	public partial class CreateStatementCommand<T>
	{
		protected CreateStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl, string identifier, string displayName, string displayIcon)
			: this(programmingContext, simulationControl, identifier, displayName, null, displayIcon)
		{
		}
	}
}
