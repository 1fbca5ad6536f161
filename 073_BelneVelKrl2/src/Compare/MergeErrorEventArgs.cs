using System;

namespace BelneVel.Krl2.Compare
{
	/// <summary>
	/// Raised per parse error; the line info is null for exception-based errors.
	/// </summary>
	public class MergeErrorEventArgs : EventArgs
	{
		/// <summary>
		///     Creates a new instance of the <see cref="MergeErrorEventArgs" /> class.
		/// </summary>
		public MergeErrorEventArgs()
		{
		}

		public LineInfo LineInfo { get; set; }

		public string Message { get; set; }

		public MergeSide Side { get; set; }
	}
}
