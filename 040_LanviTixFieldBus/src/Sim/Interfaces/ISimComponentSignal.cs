using LanviTix.FieldBus.Interfaces;
using TelveVo.Create3D;
using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

namespace LanviTix.FieldBus.Sim.Interfaces
{
	/// <summary>
	/// Interface for <see cref="ISignal"/>s in TelveVo
	/// Contains the original signal from the SimComponent, the SimComponent and the signal map of the signal.
	/// </summary>
	public interface ISimComponentSignal : ISignal
	{
		/// <summary>
		/// Gets the original signal.
		/// </summary>
		/// <value>
		/// The original signal.
		/// </value>
		TelveVo.Create3D.ISignal OriginalSignal { get; }

		/// <summary>
		/// Gets the sim component.
		/// </summary>
		/// <value>
		/// The sim component.
		/// </value>
		ISimComponent SimComponent { get; }

		/// <summary>
		/// Gets the signal map.
		/// </summary>
		/// <value>
		/// The signal map.
		/// </value>
		ISignalMap SignalMap { get; }
	}
}
