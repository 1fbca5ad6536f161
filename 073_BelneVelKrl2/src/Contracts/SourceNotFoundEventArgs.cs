/*
 * Event data for SourceNotFound, carrying the path whose source was missing; a null path is
 * rejected.
 */
using System;
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.Contracts
{
	public class SourceNotFoundEventArgs : EventArgs
	{
		public SourceNotFoundEventArgs([NotNull] string filePath)
		{
			FilePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
		}

		public string FilePath { get; }
	}
}
