using LanviTix.FieldBus.Interfaces;
using TelveVo.Create3D;

namespace LanviTix.FieldBus.Sim.Interfaces
{
	/// <summary>
	/// Interface for the SimController field bus provider. This is almost the same as the real fieldbus provider - but this FieldBus
	/// returns ISimExternalSignals and ISimTechPacketSignals from the SignalManager.
	/// </summary>
	public interface ISimFieldBusProvider : IFieldBusProvider
	{
		/// <summary>
		/// Gets the sim component.
		/// </summary>
		/// <value>
		/// The sim component.
		/// </value>
		ISimComponent SimComponent { get; }

		/// <summary>
		/// Gets the sim signal manager.
		/// </summary>
		/// <returns></returns>
		ISimSignalManager GetSimSignalManager();

		/// <summary>
		/// Sets the sim signal manager.
		/// </summary>
		/// <param name="signalManager">The signal manager.</param>
		void SetSimSignalManager(ISimSignalManager signalManager);
	}
}
