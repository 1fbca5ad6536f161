using System;
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common
{
	/// <summary>
	///     The connection end point as memory bank address.
	/// </summary>
	[CLSCompliant(false)]
	public interface IBusAddress
	{
		/// <summary>
		///     Gets/Sets the owner of the memory bank address.
		/// </summary>
		IBusInstance Owner { get; set; }
		/// <summary>
		///     Gets the bit offset of the connection on the bus.
		/// </summary>
		ulong BusOffset { get; }

		/// <summary>
		///     Gets/Sets the memory offset of the connection.
		/// </summary>
		/// <remarks>The get accessor shall only be used from MpBus module!</remarks>
		ulong MemoryOffset { get; set; }

		/// <summary>
		///     Gets the bit length of the connection.
		/// </summary>
		ushort BitLength { get; }

		/// <summary>
		///     Gets the data direction of the connection.
		/// </summary>
		IOType Direction { get; }
	}
}
