using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common
{
	/// <summary>
	/// Gets the maximum of connectable outputs.
	/// </summary>
	public interface IMaximumKrcIoOutputConnections
	{
		/// <summary>
		/// Gets the maximum number of connections.
		/// </summary>
		/// <param name="signal">The signal.</param>
		/// <returns>The maximum count.</returns>
		int GetMaximumKrcIoOutputConnections(ConnectableSignal signal);
	}
}
