/*
 * Describes a controller's own digital I/O port as a one-bit BOOL KRC signal. Its name is built
 * from the port's direction and number.
 */
using Syritia.SignalConnection;
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.Implementation;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Sim.Interfaces;


namespace LanviTix.FieldBus.Sim.Implementation.Sim.Signal
{
	public class SimSignal : IKrcBaseSignalDescription, ISimSignal
	{
		public SimSignal(bool input, int port)
		{
			Input = input;
			Index = port;
			Type = new DataType(IecType.BOOL, 1);
		}

		public string SelectionIdentification => OriginalName;

		/// <summary>
		/// The name is computed on each read; input port 7 gives $IN[7], and output port 7 gives
		/// $OUT[7].
		/// </summary>
		public string OriginalName => Input ? $"$IN[{Index}]" : $"$OUT[{Index}]";

		public bool MultiConnected => false;

		public IDataType Type { get; }
		public NodeType NodeType => NodeType.SimSignal;

		public bool IsGrouped => false;

		/// <summary>
		/// Unlike component signals, these ports are writable at any connection site.
		/// </summary>
		public bool IsReadOnly(IConnectionSite connectionSite) => false;

		public bool IsSafety => false;

		public bool IsSplitted => false;

		public bool IsKrcSignal => true;

		public string DisplayAddress => null;

		public string DisplayName => OriginalName;
		public SignalType SignalType => SignalType.Digital;

		public bool Input { get; }

		public int Index { get; }
	}
}
