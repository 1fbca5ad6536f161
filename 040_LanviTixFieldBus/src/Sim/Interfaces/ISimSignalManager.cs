using System.Collections.Generic;
using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.Sim.Interfaces
{
	/// <summary>
	/// Signal manager for sim signals.
	/// Sim signals are certain SignalTypes for simulation that use non-behavior plugins. This is splitted from behavior depending signals (real fieldbuses). Otherwise
	/// the same signals of the ftd and ic module would interfere. Also Io-Mapping is splitted in this way.
	/// </summary>
	public interface ISimSignalManager
	{
		/// <summary>
		/// Gets the controller identifier.
		/// </summary>
		/// <value>
		/// The controller identifier.
		/// </value>
		string ControllerIdent { get; }

		/// <summary>
		/// Gets the signal connection.
		/// </summary>
		/// <param name="input">if set to <c>true</c> [input].</param>
		/// <param name="port">The port.</param>
		/// <param name="signalMapName">Name of the signal map.</param>
		/// <returns></returns>
		IEnumerable<ISignal> GetSignalConnection(bool input, int port, string signalMapName);

		/// <summary>
		/// Resets the robot controller.
		/// </summary>
		void ResetRobotController();
	}
}
