using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.FieldBus.Interfaces
{
	/// <summary>
	/// Connects and disconnects signals of simulation components through the interfaces the
	/// components have for them (plug and play of the host).
	/// </summary>
	public interface IPlugAndPlayHelper
	{
		/// <summary>Connects the two signals; the signal interfaces of their components are connected as needed.</summary>
		void ConnectSignals(TelveVo.Create3D.ISignal signalA, TelveVo.Create3D.ISignal signalB);

		/// <summary>Removes the connection between the two signals.</summary>
		void DisconnectSignals(TelveVo.Create3D.ISignal signalA, TelveVo.Create3D.ISignal signalB);

		/// <summary>True when the signal is connected to any other signal.</summary>
		bool IsSignalConnected(TelveVo.Create3D.ISignal signal);

		/// <summary>
		/// Fills in the interfaces at the other end, the signals the signal is connected to and the
		/// signal's own interfaces; false when the signal has no connection interface.
		/// </summary>
		bool GetSignalConnectionInterface(TelveVo.Create3D.ISignal signal, IList<ISimInterface> endPoints, IList<TelveVo.Create3D.ISignal> connectedSignals, IList<ISimInterface> signalInterfaces);
	}
}
