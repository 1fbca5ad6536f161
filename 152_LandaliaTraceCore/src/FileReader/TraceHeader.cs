using System.Collections.Generic;

namespace Landalia.Trace.Core.FileReader
{
	/// <summary>
	/// Collects global header and data channel headers
	/// </summary>
	public struct TraceHeader
	{
		/// <summary>
		/// Data header after global header
		/// </summary>
		public List<ChannelHeader> ChannelHeaders { get; set; }

		/// <summary>
		/// Global header, which is included at each file
		/// </summary>
		public GlobalHeader GlobalHeader { get; set; }
	}
}
