using BelneVel.KrlController.Core;

namespace LanviTix.ProgrammingCore
{
	/// <summary>
	/// Defines a submit configuration to an interpreter.
	/// </summary>
	public interface ISimulationSubmitConfiguration
	{
		/// <summary>
		/// Gets the type of interpreter this submit configuration activates.
		/// </summary>
		InterpreterType InterpreterType { get; }

		/// <summary>
		/// Gets the name of the module that is submitted to a KRC when the related program is started
		/// and this submit configuration is activated.
		/// </summary>
		string SubmitModuleName { get; }
	}
}
