/*
 * Shared types for trace file loading: callback delegates for progress, log messages and
 * completion, enums for the INT16 and REAL64 data kinds and the csv export format, and a struct
 * pairing channel headers with a global header.
 */
namespace BelneVel.WorkVisual.Trace.Analysis.TraceFileImporter
{
	using System.Collections.Generic;

	using System.Diagnostics.CodeAnalysis;

	using BelneVel.CoreUtil.Logging;
	using Landalia.Trace.Core.FileReader;


	public delegate void ProgressDelegate(int progress, string message);

	public delegate void LoggingDelegate(string logMessage);

	public delegate void FinishedDelegate(bool succesful);

	public delegate void LoadingCallback(bool loadingSuccessful);

	
	/// <summary>
	/// This enum defines the data types inside the trace file.
	/// </summary>
    public enum TraceDataTypes
    {
	  INT16,
	  REAL64
    }

	public enum ExportDataTypes
	{
		csv,
	}

	public struct TraceHeader
	{
		public List<ChannelHeader> chanHeaders;
		public GlobalHeader globHeader;
	};



}
