namespace BelneVel.Vrp.Tracing
{
	/// <summary>
	/// The VRP's log file listener on the system trace source: one flat file the diagnosis package
	/// copies.
	/// </summary>
	public class FlatFileTraceListener : LogFileTraceListener
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FlatFileTraceListener"/> class.
		/// </summary>
		/// <param name="fileName">The log file.</param>
		public FlatFileTraceListener(string fileName)
			: base(fileName)
		{
		}
	}
}
