using Syritia.SignalConnection;

namespace BelneVel.VisualConfig.Mediator
{
	/// <summary>
	/// This class remembers that the two named signals (source and destination) should be connected
	/// </summary>
	public class SignalPair
	{
		/// <summary>
		/// Display names only; the pair records which two signals should be connected, not a live
		/// connection.
		/// </summary>
		public string DisplayNameSource { get; set; }
		public string DisplayNameDestination { get; set; }
        public IecType DataTypeSource { get; set; }
        public IecType DataTypeDestination { get; set; }
	}
}
