/*
 * Holds a file path and line number as a mutable pair, shown in the debugger as the file followed
 * by the line.
 */
using System.Diagnostics;

namespace BelneVel.Editors.Debugging
{
	[DebuggerDisplay("{File}, Line: {Line}")]
	public class DebuggerVisualizerPosition
	{
		public DebuggerVisualizerPosition(string file, int line)
		{
			File = file;
			Line = line;
		}

		public string File { get; set; }
		public int Line { get; set; }
	}
}
