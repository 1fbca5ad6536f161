using LanviTix.FieldBus.Behavior;
using LanviTix.FieldBus.Interfaces;
using TelveVo.Create3D;
using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

namespace LanviTix.FieldBus.Sim.Interfaces
{
	/// <summary>
	/// Interface for special signal type - single type signals that are used in simulation to connect other
	/// SignalTypes->SignalValueTypes (e.g. array signal).
	/// </summary>
	public interface ISimTechPacketSignal : ISignal
	{
		/// <summary>
		/// Gets or sets the name of the fdt signal.
		/// </summary>
		/// <value>
		/// The name of the fdt signal.
		/// </value>
		OptionValue FdtSignalName { get; set; }

		/// <summary>
		/// Gets a value indicating whether this instance is used.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is used; otherwise, <c>false</c>.
		/// </value>
		bool IsUsed { get; }

		/// <summary>
		/// Gets or sets the krc io start number.
		/// </summary>
		/// <value>
		/// The krc io start number.
		/// </value>
		int KrcIoStartNumber { get; set; }

		/// <summary>
		/// Gets or sets the name of the krc signal.
		/// </summary>
		/// <value>
		/// The name of the krc signal.
		/// </value>
		OptionValue KrcSignalName { get; set; }

		/// <summary>
		/// Gets the node.
		/// </summary>
		/// <value>
		/// The node.
		/// </value>
		ISimNode Node { get; }

		/// <summary>
		/// Updates the specified connectable krc signal.
		/// </summary>
		/// <param name="connectableKrcSignal">The connectable KRC signal.</param>
		/// <param name="connectableFdtSignal">The connectable FDT signal.</param>
		/// <param name="krcSignal">The KRC signal.</param>
		void Update(IConnectableSignalWrapper connectableKrcSignal, IConnectableSignalWrapper connectableFdtSignal, ISignal krcSignal);
	}
}
