namespace BelneVel.Diagnostics.PcapDump
{
	using System;
	using Contracts.PortSniffer;

	/// <summary>
	/// Class for capture exception.
	/// </summary>
	public class CaptureException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CaptureException"/> class.
		/// </summary>
		/// <param name="error">Error code given by snifferApp.</param>
		public CaptureException(ReturnCode error)
		{
			// Keeps the sniffer return code so callers can choose a message for each failure.
			Error = error;
		}

		/// <summary>
		///  Gets and sets the the error.
		/// </summary>
		public ReturnCode Error { get; set; }
	}
}
