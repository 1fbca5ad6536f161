using LanviTix.FieldBus.Interfaces;
using TelveVo.Create3D;
using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

namespace LanviTix.FieldBus.Sim.Interfaces
{
	/// <summary>
	/// Interface that contains all can-connect logic methods for connection different VC-SimComponents.
	/// </summary>
	public interface ISimConnectLogicManager
	{
		/// <summary>
		/// Determines whether this instance can connect a krc signal with a not robot signal.
		/// </summary>
		/// <param name="signalLeft">The signal left.</param>
		/// <param name="signalRight">The signal right.</param>
		/// <param name="simComponentLeft">The left sim component.</param>
		/// <param name="simComponentRight">The right sim component.</param>
		/// <returns></returns>
		bool CanConnectRobotWithNotRobotSignal(
			ISignal signalLeft,
			ISignal signalRight,
			ISimComponent simComponentLeft,
			ISimComponent simComponentRight);

		/// <summary>
		/// Determines whether this instance can connect two krc signals. Signals from controller in VC-simulation are mapped by SimSignalMap,
		/// so simSignal A will connect to exactly one simSignal B.
		/// </summary>
		/// <param name="signalLeft">The signal left.</param>
		/// <param name="signalRight">The signal right.</param>
		/// <param name="simComponentLeft">The left sim component.</param>
		/// <param name="simComponentRight">The right sim component.</param>
		/// <returns></returns>
		bool CanConnectTwoKrcSignals(
			ISignal signalLeft,
			ISignal signalRight,
			ISimComponent simComponentLeft,
			ISimComponent simComponentRight);

		/// <summary>
		/// Determines whether this instance can connect two not robot signals.
		/// This method checks, whether on has equal value type, signal type, is not connected or not both are inputs.
		/// </summary>
		/// <param name="helper">The helper.</param>
		/// <param name="signalLeft">The signal left.</param>
		/// <param name="signalRight">The signal right.</param>
		/// <param name="simComponentLeft">The left sim component.</param>
		/// <param name="simComponentRight">The right sim component.</param>
		/// <returns></returns>
		bool CanConnectTwoNotRobotSignals(
			IPlugAndPlayHelper helper,
			ISignal signalLeft,
			ISignal signalRight,
			ISimComponent simComponentLeft,
			ISimComponent simComponentRight);

		/// <summary>
		/// Connects a krc signal with a not robot signal.
		/// </summary>
		/// <param name="signalLeft">The signal left.</param>
		/// <param name="signalRight">The signal right.</param>
		/// <param name="simComponentLeft">The left sim component.</param>
		/// <param name="simComponentRight">The right sim component.</param>
		void ConnectRobotWithNotRobotSignal(
			ISignal signalLeft,
			ISignal signalRight,
			ISimComponent simComponentLeft,
			ISimComponent simComponentRight);

		/// <summary>
		/// Connects two krc signals.
		/// </summary>
		/// <param name="signalLeft">The signal left.</param>
		/// <param name="signalRight">The signal right.</param>
		/// <param name="simComponentLeft">The left sim component.</param>
		/// <param name="simComponentRight">The right sim component.</param>
		void ConnectTwoKrcSignals(ISignal signalLeft, ISignal signalRight, ISimComponent simComponentLeft, ISimComponent simComponentRight);

		/// <summary>
		/// Connects two not robot signals.
		/// </summary>
		/// <param name="helper">The helper.</param>
		/// <param name="signalA">The signal a.</param>
		/// <param name="signalB">The signal b.</param>
		void ConnectTwoNotRobotSignals(IPlugAndPlayHelper helper, ISimComponentSignal signalA, ISimComponentSignal signalB);

		/// <summary>
		/// Disconnects a krc signal connected with a not robot signal.
		/// </summary>
		/// <param name="simComponent">The sim component.</param>
		/// <param name="connection">The connection.</param>
		void DisconnectRobotWithNotRobotSignal(ISimComponent simComponent, IConnection connection);

		/// <summary>
		/// Disconnects a two krc signals.
		/// </summary>
		/// <param name="simComponent">The sim component.</param>
		/// <param name="connection">The connection.</param>
		void DisconnectTwoKrcSignals(ISimComponent simComponent, IConnection connection);

		/// <summary>
		/// Disconnects a two not robot signals.
		/// </summary>
		/// <param name="helper">The helper.</param>
		/// <param name="signalA">The signal a.</param>
		/// <param name="signalB">The signal b.</param>
		void DisconnectTwoNotRobotSignals(IPlugAndPlayHelper helper, ISimComponentSignal signalA, ISimComponentSignal signalB);
	}
}
